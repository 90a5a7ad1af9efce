/*
 * Controls a bomb that stays kinematic and without gravity until DropObject releases it, at most
 * once per enable. Any trigger or collision takes its single life, so the first contact makes it
 * play an explosion, spawn a flash and three blast triggers, and go back to the pool. Every 5 s it
 * also recycles itself once it is 10 units left of or below the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;

public class BombDrop : MonoBehaviour {

	private float enemyLife;
	private GameObject cam;
	private GameData gameDataRef;
	private SpriteRenderer thisRender;
	private Rigidbody thisRigid;
	public Material AtlasMaterial;
	public GameObject BombColliderRef, ExplosionFlash;
	private bool canDrop;
	public GameObject puff;
	void Awake()
	{
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData> ();
		thisRender = gameObject.GetComponent <SpriteRenderer> ();
		thisRigid = gameObject.GetComponent <Rigidbody>();
		cam = GameObject.Find ("Main Camera");
	}

	void OnEnable()
	{
		// Reset on each enable, because a pooled bomb comes back with the life it had when it was
		// recycled.
		enemyLife = 1;
		thisRigid.isKinematic = true;
		thisRigid.useGravity = false;
		canDrop = true;
		InvokeRepeating ("DestroyOutofScreen", 5f, 5f);
	}

	public void DropObject()
	{
		// canDrop is cleared after the first release, so later calls do nothing until the next
		// enable.
		if (canDrop == true) 
		{
			thisRigid.isKinematic = false;
			thisRigid.useGravity = true;
			// The puff appears 0.4 units above the bomb's centre.
			puff.Spawn (transform.position + new Vector3(0,0.4f,0), Quaternion.Euler (0, 0, 0));
			// Released from the carrier, as a dropped stack is, so it is not pooled with it.
			transform.parent = null;
			canDrop = false;
		}
	}

	public void TileHealth()
	{
		if (enemyLife <= 0) 
		{
			spawnBombCollider ();
			thisRender.material = AtlasMaterial;

			// The shared material is set back before recycling, so a flash cut short does not
			// leave a tinted copy on the next reuse.
			gameObject.Recycle();
		}
	}
	void OnTriggerEnter(Collider other)
	{
		// Any collider qualifies, so the bomb explodes on first contact whatever it hits.
		if (other.gameObject) 
		{
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			enemyLife--;
			TileHealth ();
		}
	}
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject) 
		{
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			enemyLife--;
			TileHealth ();
		}
	}	


	void spawnBombCollider()
	{
		MasterAudio.PlaySound ("Long Explosion");

		GameObject flash = ExplosionFlash.Spawn (new Vector3(transform.position.x,transform.position.y, -0.5f),Quaternion.Euler (0,0,0));
		flash.transform.localScale = new Vector3 (0.3f,0.3f,0.3f);
		BombColliderRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
		BombColliderRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
		BombColliderRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));

	}
	IEnumerator<float> SpriteFlash()
	{
		// The same bright double flash the crate uses. It ends by putting AtlasMaterial back in
		// place of the per-object copy.
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (1, 1, 1, 1);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (1, 1, 1, 1);
		thisRender.material = AtlasMaterial;
		yield return 0;
	}
	void DestroyOutofScreen()
	{
		if( (transform.position.x < cam.transform.position.x - 10) || (transform.position.y < cam.transform.position.y - 10))
			gameObject.Recycle();	
	}
}
