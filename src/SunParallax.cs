/*
 * Recycles a pooled sun object once it drifts 20 units left of the camera, checking once a second
 * after a two-second delay. On enable it also picks a random value and, after a short wait,
 * reparents itself under the fifth vertical parallax layer.
 */
using System.Collections;
using System.Collections.Generic;
using AC.Common;
using MovementEffects;
using UnityEngine;

public class SunParallax : MonoBehaviour
{

    GameData gameDataRef;

    Vector3 initialPos;

    GameObject cam;
    GameObject verticalParallax;
	public GameObject gameManagerRef;

	public int randomVertical;

    Vector3 v;

    void OnEnable()
    {
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        cam = GameObject.Find("Main Camera");
        InvokeRepeating("DestroyOutofScreen", 2f, 1f);

		// Integer Random.Range excludes the upper bound, so this is 1, 2 or 3.
		randomVertical = Random.Range(1,4);
        verticalParallax = GameObject.Find("Vertical Parallax Capture 5");
        Timing.RunCoroutine (SetParent().CancelWith(gameObject));
    }

    IEnumerator<float> SetParent()
    {
        yield return Timing.WaitForSeconds(0.01f);

        gameObject.transform.SetParent(verticalParallax.transform);

        yield return 0f;
    }

    void OnDisable()
    {
        v.x = v.y = 0f;

        CancelInvoke("DestroyOutofScreen");
    }

    void DestroyOutofScreen()
    {
      
        // With the camera at x 100, recycling starts once this object is below x 80.
        if (transform.position.x < cam.transform.position.x - 20)
        {

			for (int i = 0; i < transform.childCount; i++)
			{
				ObjectPoolExtensions.Recycle(transform.GetChild(i).gameObject);
			}

			ObjectPoolExtensions.Recycle(gameObject);

        }

    }


}
