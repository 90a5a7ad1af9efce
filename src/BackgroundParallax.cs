/*
 * Makes a far-background piece that, 0.1 s after each enable, moves itself under the vertical
 * parallax object and reports itself to the platform spawner as the latest far-back piece. Every
 * 15 s it recycles itself once the camera is more than 65 units to its right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class BackgroundParallax : MonoBehaviour {

	private Vector3 initialPos, v;
	private GameObject cam;
	private GameObject verticalParallax;

	private PlatformSpawner platformSpawnerRef;

	public GameObject gameManagerRef;

	void Awake()
	{
		verticalParallax = GameObject.Find ("Vertical Parallax Capture 4");
		cam = GameObject.Find ("Main Camera");
		platformSpawnerRef = GameObject.Find ("Platform Spawner").GetComponent<PlatformSpawner>();
	}

	void OnEnable () 
	{
		InvokeRepeating ("DestroyOutofScreen", 2, 15);
		Timing.RunCoroutine(SetParent().CancelWith(gameObject));
	}

	IEnumerator<float> SetParent()
	{
		yield return Timing.WaitForSeconds(0.1f);
		transform.SetParent(verticalParallax.transform);
		// Runs after the reparenting, so the spawner gets the piece in its final place in the
		// hierarchy.
		platformSpawnerRef.FarBackSetLast(gameObject);
		yield return 0;
	}

	void OnDisable()
	{
		CancelInvoke ("DestroyOutofScreen");
	}
		
	void DestroyOutofScreen()
	{
		if(cam.transform.position.x - transform.position.x > 65)
			gameObject.Recycle();
	}
}
