using System.Collections.Generic;
using UnityEngine;

public class RockSpawner : MonoBehaviour
{
    public GameObject Rock1;
    public GameObject Rock2;
    public GameObject Rock3;
    public GameObject Rock4;
    public GameObject Rock5;

    private List<GameObject> rockArrayList;

    // Use this for initialization
    private void Awake()
    {
        rockArrayList = new List<GameObject>();
    }

    private void OnEnable()
    {
        // The second argument is the number of list copies. Raising it makes that rock more likely
        // to be drawn.
        ChanceToAppear(Rock1, 1);
        ChanceToAppear(Rock2, 1);
        ChanceToAppear(Rock3, 1);
        ChanceToAppear(Rock4, 1);
        ChanceToAppear(Rock5, 1);

        // The list is never cleared, so the two rocks left undrawn carry over to the next enable:
        // 5, then 7 entries.
        SpawnStone();
    }

    private void ChanceToAppear(GameObject groundObject, int max)
    {
        for (var i = 1; i <= max; i++)
        {
            rockArrayList.Add(groundObject);
        }
    }

    /// <summary>
    /// Three draws without replacement, so the list needs at least 3 entries. Rocks sit one random
    /// gap apart along x, at z 0.1, 0.2 and 0.3.
    /// </summary>
    private void SpawnStone()
    {
        //get a random distance so the rack will not be overlapped
        var RandomDistance = Random.Range(0.1f, 3f);

        //spawn rock 3 times 
        for (var i = 0; i < 3; i++)
        {
            //get a random object 
            var nextRockIndex = Random.Range(0, rockArrayList.Count);

            //Spawn object from gameobject pool
            var rock = rockArrayList[nextRockIndex].Spawn(new Vector3(
                    transform.position.x
                    + RandomDistance * i,
                    transform.position.y,
                    0.1f * (i + 1)),
                 Quaternion.Euler(0, 0, 0));

            // Parenting makes the rocks move with the spawner.
            rock.transform.SetParent(gameObject.transform);

            //remove out of the list so it will not be spawn infinite 
            rockArrayList.RemoveAt(nextRockIndex);
        }
    }
}
