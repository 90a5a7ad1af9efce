/*
 * Attaches a pooled far cloud to one of the vertical parallax capture objects and recycles it once
 * it scrolls far behind the camera. OnEnable picks capture 1 to 3 at random, or capture 4 for
 * background spawner clones, and starts the off-screen check that OnDisable cancels. SetParent
 * runs 0.1 s later, reparents the cloud and pushes it 0.1 to 0.5 units behind its capture on z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;

public class CloudFarParallax : MonoBehaviour {

	Vector3 initialPos;
	GameObject cam, verticalParallax1, verticalParallax2,verticalParallax3,verticalParallax4 ,verticalParallax;
	SpriteRenderer 
		thisRenderer;
	public int randomVertical;
	Vector3 v;
	void Awake(){
		verticalParallax1 = GameObject.Find ("Vertical Parallax Capture 1");
		verticalParallax2 = GameObject.Find ("Vertical Parallax Capture 2");
		verticalParallax3 = GameObject.Find ("Vertical Parallax Capture 3");
		verticalParallax4 = GameObject.Find ("Vertical Parallax Capture 4");
		cam = GameObject.Find ("Main Camera");
		thisRenderer = transform.GetComponent <SpriteRenderer> ();
	}
	void OnEnable(){
		InvokeRepeating ("DestroyOutofScreen", 2f, 1f);

		// Range(1, 4) gives 1 to 3, so capture 4 is chosen only by the name check below.
		randomVertical = Random.Range(1, 4);
		if (randomVertical == 1) {
			verticalParallax = verticalParallax1;
		}
		if (randomVertical == 2) {
			verticalParallax = verticalParallax2;
		} 
		if (randomVertical == 3) {
			verticalParallax = verticalParallax3;
		}
		if (gameObject.name == "Background Spawner(Clone)") {
			verticalParallax = verticalParallax4;
		}
		Timing.RunCoroutine (SetParent ().CancelWith (gameObject));
	}	

	IEnumerator<float> SetParent(){
		yield return Timing.WaitForSeconds (0.1f);
		gameObject.transform.SetParent (verticalParallax.transform);	
		transform.position = new Vector3 (transform.position.x, transform.position.y, verticalParallax.transform.position.z + Random.Range (0.1f, 0.5f));

		yield return 0f;
	}
	void OnDisable(){
		v.x = 0;
		v.y = 0;
		CancelInvoke ("DestroyOutofScreen");
	}


	void DestroyOutofScreen() {
		if (transform.position.x < cam.transform.position.x - 20f) {
			// With children, only the children are recycled, not this object.
			if (transform.childCount == 0) {
				gameObject.Recycle();
			} else if (transform.childCount > 0) {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild (i).gameObject.Recycle ();
				}
			}
		}
	}
}
