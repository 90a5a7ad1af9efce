/*
 * Recycles this blast trigger 0.05 s after each enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class BombCollider : MonoBehaviour {

	void OnEnable()
	{
		Timing.RunCoroutine (DestroyMe ().CancelWith (gameObject));
	}

	IEnumerator<float> DestroyMe()
	{
		yield return Timing.WaitForSeconds (0.05f);
		gameObject.Recycle ();
		yield return 0;
	}
}
