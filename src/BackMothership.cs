/*
 * Moves a background carrier ship at a speed tied to the hero's and bobs its height with the
 * hero's, dropping pooled drones while it is near the camera. OnEnable starts three repeating
 * calls: a drone spawn roll and a velocity refresh every 0.5 s, and an off-screen check every
 * second after 2 s. OnDisable cancels all three so a pooled ship starts over cleanly on reuse.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DigitalRubyShared;
using DG.Tweening;
using GameAnalyticsSDK;

public class BackMothership : MonoBehaviour {

	private GameObject gameManagerRef;
	public GameObject BackDroneSingleSpawnerRef;

	private GameObject cam;

	private Rigidbody thisRigid;

	private float heroSpeedRef, speed;

	private float oriYPos;

	void Awake () 
	{
		// Read once into a float, so Speed keeps using the hero speed as it was at Awake.
		heroSpeedRef = GameObject.Find ("GameManager").GetComponent<GameData>().HeroSpeed;
		thisRigid = GetComponent<Rigidbody>();
		cam = GameObject.Find ("Main Camera");
	}

	void OnEnable() 
	{
		// Taken on every enable, so a reused ship follows the height it was spawned at.
		oriYPos = transform.position.y;
		InvokeRepeating("DestroyOutofScreen", 2f,1f);
		speed = Random.Range (0.5f,1f);
		InvokeRepeating ("SpawnDroneSingle", 0f, 0.5f);
		InvokeRepeating ("Speed", 0f, 0.5f);
	}

	void SpawnDroneSingle()
	{
		// Random.Range with ints excludes the top, giving 1 or 2, so each tick has an even chance
		// of a drone.
		if (Random.Range (1, 3) == 1) 
		{
			if (transform.position.x - cam.transform.position.x < 4) 
			{
				GameObject DroneSingleRef = BackDroneSingleSpawnerRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
				DroneSingleRef.transform.SetParent (gameObject.transform);
			}
		}
	}

	void Start ()
	{
		oriYPos = transform.position.y;
	}

	void Speed()
	{
		Vector3 velocity = thisRigid.velocity;
		// With a hero speed of 10 and speed 0.75 this gives 9.25, so the ship moves 0.5 to 1 unit
		// per second slower than that.
		velocity.x = heroSpeedRef - speed;
		thisRigid.velocity = velocity;
	}

	void OnDisable()
	{
		CancelInvoke ("Speed");
		CancelInvoke("DestroyOutofScreen");
		CancelInvoke ("DronesComingOut");
		CancelInvoke ("SpawnDroneSingle");
	}

	void Update()
	{
		Vector3 hero = GameObject.Find ("Hero").transform.position;
	
		// The ship rises by 2% of the hero's height, e.g. a hero at y 50 lifts it 1 unit above
		// oriYPos.
		transform.position = new Vector3 (transform.position.x, hero.y * 0.02f + oriYPos, transform.position.z);
	}

	void DestroyOutofScreen()
	{
		if(transform.position.x < cam.transform.position.x - 10)
			gameObject.Recycle();
	}
}
