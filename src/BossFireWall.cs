/*
 * Builds a boss fire wall. FireMove spawns 21 FireWallChild copies as children, nudges the wall
 * left, lays ten of the copies out in two columns, then sweeps the whole wall 15 units right while
 * shaking it. After 10 s it recycles the children and itself. FireMove is cancelled if the wall is
 * disabled, and OnDisable also fades the looping "Fire Wall" sound.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;
using UnityEngine;

public class BossFireWall : MonoBehaviour
{
    private GameData gameDataRef;
    private GameObject gameManagerRef, cam;
    public GameObject FireWallChild;
    private List<GameObject> fireWallChildList;
    Sequence fireMoveSequence;
    void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
    }


    void OnEnable()
    {
        Timing.RunCoroutine(FireMove().CancelWith(gameObject));
    }

    void OnDisable()
    {
        MasterAudio.FadeOutAllOfSound("Fire Wall", .2f);
        CancelInvoke("DestroyOutofScreen");
    }

    IEnumerator<float> FireMove()
    {
        fireWallChildList = new List<GameObject>();
        for (int i = 1; i <= 21; i++)
        {
            GameObject Child = FireWallChild.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0f, 0f, 0f));
            // Parenting makes the pieces follow the wall's later shake and sweep.
            Child.transform.SetParent(gameObject.transform);
            fireWallChildList.Add(Child);

        }
        fireMoveSequence = DOTween.Sequence();
        fireMoveSequence.Append(transform.DOMoveX(transform.position.x - .2f, .5f)
                .SetEase(Ease.OutQuart));
        yield return Timing.WaitForSeconds(.5f);
        // Only pieces 0–9 are placed; pieces 10–20 stay at the wall's centre. Pieces 0–4 go 0.5 to
        // the left at y offsets -1, -0.5, 0, 0.5 and 1. Pieces 5–9 form a second column at the
        // wall's x with the same offsets; for example, i=7 gives y - (3.5 - 3.5) = y. The targets
        // use world z 0.
        for (int i = 0; i <= 9; i++)
        {
            if (i <= 4)
            {
                fireWallChildList[i].transform.DOMove(new Vector3(transform.position.x - .5f, transform.position.y - (1f - i * .5f), 0f), .3f).SetEase(Ease.OutExpo);
            }
            else if (i > 4)
            {
                fireWallChildList[i].transform.DOMove(new Vector3(transform.position.x, transform.position.y - (3.5f - i * .5f), 0f), .3f).SetEase(Ease.OutExpo);
            }
        }
        yield return Timing.WaitForSeconds(.3f);
        MasterAudio.PlaySound("Fire Wall");
        // The shake and the linear sweep run together for 10 s, which the wait below matches.
        transform.DOShakePosition(10f, new Vector3(0f, .1f, 0f), 150, 90, false, false);
        transform.DOMoveX(transform.position.x + 15f, 10f).SetEase(Ease.Linear);
        yield return Timing.WaitForSeconds(10f);
        MasterAudio.FadeOutAllOfSound("Fire Wall", .2f);
        fireWallChildList.Clear();
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            gameObject.transform.GetChild(i).Recycle();
        }
        gameObject.Recycle();



    }
    void DestroyOutofScreen()
    {
        if (cam.transform.position.x - transform.position.x > 5f)
        {
            gameObject.Recycle();
        }

    }
}
