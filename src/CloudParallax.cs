/*
 * Parents a pooled cloud to a vertical parallax capture chosen by its depth, 0.2 s after enable,
 * and recycles it once it is 20 units left of the camera.
 */
using UnityEngine;

public class CloudParallax : MonoBehaviour {

	Vector3 initialPos;
	GameObject cam;
	public GameObject verticalParallax1, verticalParallax2,verticalParallax3,verticalParallax4 ,verticalParallax;

	public int randomVertical;
	Vector3 v;

	void Awake(){
		verticalParallax1 = GameObject.Find ("Vertical Parallax Capture 1");
		verticalParallax2 = GameObject.Find ("Vertical Parallax Capture 2");
		verticalParallax3 = GameObject.Find ("Vertical Parallax Capture 3");
		verticalParallax4 = GameObject.Find ("Vertical Parallax Capture 4");
		cam = GameObject.Find ("Main Camera");
	}
	void OnEnable(){
		InvokeRepeating ("DestroyOutofScreen", 2f, 1f);

		randomVertical = Random.Range(1, 4);
			Invoke ("SetParent", 0.2f);
	}	
	/// <summary>
	/// z in [5, 13) picks capture 1, [13, 22) capture 2 and [22, 30] capture 3; for example, z 15
	/// goes to capture 2. Outside these bands the previous choice is kept.
	/// </summary>
	void SetParent(){
		if(transform.position.z >= 5f) {
			if (transform.position.z < 13f) {
				verticalParallax = verticalParallax1;
			}
		}
		if (transform.position.z >= 13f) {
			if (transform.position.z < 22f) {
				verticalParallax = verticalParallax2;
			}
		} 
		if (transform.position.z >= 22f) {
			if (transform.position.z <= 30f) {
				verticalParallax = verticalParallax3;
			}
		}

		gameObject.transform.SetParent (verticalParallax.transform);	
	}
	void OnDisable(){
		v.x = 0;
		v.y = 0;
		CancelInvoke ("DestroyOutofScreen");
	}


	void DestroyOutofScreen() {
		if (transform.position.x < cam.transform.position.x - 20f) {
			if (transform.childCount == 0) {
				// A cloud with children recycles those children and stays itself.
				gameObject.Recycle();
			} else if (transform.childCount > 0) {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild (i).gameObject.Recycle ();
				}
			}
		}
	}
}
