using UnityEngine;
using System.Collections;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;
using System.Collections.Generic;

public class PlatformBroken : MonoBehaviour {

	Rigidbody thisRigid;

	bool fallStarted;

	void Start () {
		 
		thisRigid = GetComponent<Rigidbody> ();
		fallStarted = false;
	}

	void OnTriggerEnter (Collider other) {
		
		// fallStarted is never set to true, so every hero contact starts another
		// BodyFall.
		if (other.CompareTag ("Hero") && !fallStarted) {
			Timing.RunCoroutine (BodyFall ().CancelWith (gameObject));
		}
	}

	IEnumerator<float> BodyFall () {
		// The 0.2s delay lets the hero touch the tile before gravity drops it. CancelWith stops
		// the coroutine if the object is destroyed or deactivated.
		yield return Timing.WaitForSeconds (0.2f);
		thisRigid.useGravity = true;
	}
}
