/*
 * Runs a row of tiles: enabling it reactivates every child tile and starts a half-second check
 * that recycles the row once it is 6 units left of the camera.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PlatformParent : MonoBehaviour {

	public GameObject gameManagerRef;
	GameObject cam;
	public GameObject GreenTop;
	public GameObject GreenMid;

	void Awake () {
		cam = GameObject.Find ("Main Camera");
	}

	void OnEnable () {
		InvokeRepeating ("DestroyOutofScreen", 2, 0.5f);
		for (int i = gameObject.transform.childCount, j = 0; j < i; j++) {
			transform.GetChild (j).gameObject.SetActive (true);
		}
	}
	 

	void OnDisable () {
		CancelInvoke ("DestroyOutofScreen");
	}

	void DestroyOutofScreen () {
		if (transform.position.x < cam.transform.position.x - 6) {
			gameObject.Recycle ();	
		}
	}
}
