/*
 * Runs an explosive crate in a stack of platform pieces. A bullet or hero trigger costs 1 life and
 * a meteor collision 20. At zero or below it plays an explosion, spawns a flash and five blast
 * triggers, and disables itself. Non-kinematic crates poll downward every 0.1 s and freeze while
 * resting on a Platform. Kinematic ones have a 1 in 19 chance per enable of sinking once the hero
 * gets close. DetachFall switches to an upward check and unparents the crate once it is really
 * falling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;

public class BombCrate : MonoBehaviour {

	public GameObject BombColliderRef, ExplosionFlash;
	private GameObject cam;

	public float platformLife;
	/// <summary>
	/// Awake always picks shortLife, so each enable starts with 0.5 life and any single hit
	/// detonates.
	/// </summary>
	private float mediumLife = 2.4f, longLife = 4, shortLife = 0.5f, selectedLife;
	private SpriteRenderer thisRender, edgeRender;
	public Material AtlasMaterial;
	private GameData gameDataRef;
	private Rigidbody thisRigid;
	private BoxCollider thisCollider;

	public bool isThisKinematic;
	int yPos;
	public GameObject FallParticle;
	Tweener sinkTween;

	void Awake()
	{
		thisRigid = gameObject.GetComponent <Rigidbody>();
		thisCollider = gameObject.GetComponent <BoxCollider>();
		thisRender = GetComponent<SpriteRenderer> ();
		edgeRender = transform.GetChild (0).GetComponent<SpriteRenderer> ();
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData> ();
		cam = GameObject.Find ("Main Camera");

		// Rounded row height taken once, then put back on every enable so a reused crate returns
		// to its row with z 0.
		yPos = Mathf.RoundToInt (transform.localPosition.y);
		selectedLife = shortLife;

		// Records the prefab's own kinematic flag before OnEnable and the fall checks start
		// changing it.
		if (thisRigid.isKinematic == true)
			isThisKinematic = true;
		else
			isThisKinematic = false;
	}

	void OnEnable()
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, yPos, 0);
		platformLife = selectedLife;
		if (!isThisKinematic)
			thisRigid.isKinematic = false;
		else
		{
			// The int range is 1 to 19, so one enable in 19 starts the sink check.
			if (Random.Range (1, 20) == 1)
				InvokeRepeating ("MoveDown", 1, 0.5f);
		}
		InvokeRepeating ("checkFall", 0, 0.1f);
	}
	private RaycastHit fallHit;
	void OnDisable()
	{
		CancelInvoke ("checkFall");
		CancelInvoke ("MoveDown");
		CancelInvoke ("detachFallRepeat");
		CancelInvoke ("checkFall2");
		CancelInvoke ("DestroyOutofScreen");
		// A crate disabled mid-sink must not be dragged on down once OnEnable puts it back on its row.
		sinkTween.Kill ();

	}

	void OnTriggerEnter(Collider other)
	{			
		if (other.tag.Contains ("Bullet") || other.CompareTag ("Hero")) 
		{
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			// From 0.5 life this gives −0.5, so TileHealth detonates at once.
			platformLife--;	
			TileHealth ();
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag ("Meteor")) 
		{
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			platformLife -= 20;	
			TileHealth ();
		}
	}	

	void checkFall()
	{
		if (! isThisKinematic) 
		{
			// Freezing on a Platform within 0.5 below stops the crate falling through the stack.
			// Otherwise physics lets it drop.
			if ((Physics.Raycast (transform.position, -Vector3.up, out fallHit, 0.5f)) && (fallHit.collider.gameObject.CompareTag ("Platform"))) 
			{
				thisRigid.isKinematic = true;
			} else 
			{
				thisRigid.isKinematic = false;
			}
		}
	}

	void checkFall2 ()
	{
		// Stays frozen only while a kinematic Platform sits within 0.8 above, so the crate follows
		// a held piece. Any Platform hit above must carry a Rigidbody.
		if ((Physics.Raycast (transform.position, Vector3.up, out fallHit, 0.8f)) && (fallHit.collider.gameObject.CompareTag ("Platform")) && (fallHit.collider.gameObject.GetComponent<Rigidbody>().isKinematic)) 
		{
			thisRigid.isKinematic = true;
		} else 
		{
			thisRigid.isKinematic = false;
		}


	}

	public void DetachFall()
	{
		// The downward check is stopped so it cannot undo the upward check, which runs every 0.01
		// s from here on.
		InvokeRepeating ("detachFallRepeat", 0, 0.1f);
		CancelInvoke ("checkFall");
		InvokeRepeating ("checkFall2", 0, 0.01f);
	}

	void detachFallRepeat()
	{
		// Below −0.3 the crate counts as falling, so it leaves its parent and starts its own
		// off-screen checks.
		if (thisRigid.velocity.y < -0.3f) 
		{
			gameObject.transform.parent = null;
			InvokeRepeating ("DestroyOutofScreen", 2f, 1f);
			CancelInvoke ("detachFallRepeat");
		}
	}

	void DestroyOutofScreen()
	{
		if( (transform.position.x < cam.transform.position.x - 10) || (transform.position.y < cam.transform.position.y - 10))
			gameObject.Recycle();
	}

	IEnumerator<float> SpriteFlash()
	{
		// Values over 1 make the sprite flash bright. Reading .material gives each renderer its
		// own copy, so the end of the flash sets AtlasMaterial back.
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		edgeRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (1, 1, 1, 1);
		edgeRender.material.color = new Color (1, 1, 1, 1);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		edgeRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color (1, 1, 1, 1);
		edgeRender.material.color = new Color (1, 1, 1, 1);

		thisRender.material = AtlasMaterial;
		edgeRender.material = AtlasMaterial;
		yield return 0;
	}

	public void TileHealth()
	{
		if (platformLife <= 0) 
		{
			spawnBombCollider ();
			thisRender.material = AtlasMaterial;
			edgeRender.material = AtlasMaterial;
			// Deactivated rather than recycled.
			gameObject.SetActive (false);
		}
	}

	void MoveDown()
	{
		GameObject hero = GameObject.Find ("Hero");
		// A new random threshold of 1 to 5 is drawn on every 0.5 s tick until the drop starts.
		if (transform.position.x - hero.transform.position.x < Random.Range(1,6)) 
		{
			float dropTime = Random.Range (5f, 10f);
			sinkTween = gameObject.transform.DOLocalMoveY (-10, dropTime, false).SetEase (Ease.Linear);
		
			// The dust is raised one unit per sibling, e.g. 3 units for a parent with four
			// children.
			int childCount = transform.parent.childCount - 1;
			GameObject particleSpawn = FallParticle.Spawn (transform.position + new Vector3 (0,1,0) * childCount, Quaternion.Euler (270, 180, 0));
			// Given the same duration and end height as the crate, so the dust sinks with it.
			particleSpawn.transform.DOLocalMoveY (-10, dropTime, false).SetEase (Ease.Linear);
			CancelInvoke ("MoveDown");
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
		BombColliderRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
		BombColliderRef.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
	}


}
