/*
 * Drives a breakable, pooled treasure chest that rests on platforms, may fall or sink, and bursts
 * into coins when its life runs out. Awake records whether the prefab's rigidbody starts
 * kinematic. Non-kinematic chests poll checkFall every 0.1 s to switch physics on or off by what
 * lies below, and kinematic ones may sink through MoveDown. DetachFall switches to an upward check
 * and, once the chest is falling, unparents it and starts the off-screen check. Bullet, dash and
 * meteor hits lower platformLife and call TileHealth, which pays out and deactivates the chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using DG.Tweening;

public class Chest : MonoBehaviour {
	GameData gameDataRef;

	Rigidbody thisRigid;
	BoxCollider thisCollider;

	/// <summary>
	/// Set from the rigidbody in Awake, so it keeps the starting mode while isKinematic itself is
	/// switched at run time.
	/// </summary>
	public bool isThisKinematic;
	GameObject cam;
	public GameObject Coin,
	BigCoin,
	GreenExplosion;

	public float platformLife;
	float mediumLife = 2.4f, longLife = 4f, shortLife = 0.5f;
	/// <summary>
	/// Set to mediumLife, 2.4, in Awake and copied into platformLife on each enable.
	/// </summary>
	float selectedLife;

	bool canPause;
	SpriteRenderer thisRender, edgeRender;
	public Material AtlasMaterial;

	int yPos;
	public GameObject FallParticle;
	RaycastHit fallHit;
	Tweener sinkTween;


	void Awake () {
		thisRigid = gameObject.GetComponent <Rigidbody>();
		thisCollider = gameObject.GetComponent <BoxCollider> ();
		thisRender = GetComponent <SpriteRenderer> ();
		edgeRender = transform.GetChild (0).GetComponent <SpriteRenderer> ();
		gameDataRef = GameObject.Find ("GameManager").GetComponent <GameData> ();
		cam = GameObject.Find ("Main Camera");

		// Rounded starting height that OnEnable puts the chest back at when it is reused.
		yPos = Mathf.RoundToInt (transform.localPosition.y);
		selectedLife = mediumLife;
		if (thisRigid.isKinematic == true) {
			isThisKinematic = true;
		} else {
			isThisKinematic = false;
		}
	}

	void OnEnable(){
		transform.localPosition = new Vector3 (transform.localPosition.x, yPos, 0);
		platformLife = selectedLife;
		canPause = true;

		if (isThisKinematic == false) {
			thisRigid.isKinematic = false;
		} else {
			// Random.Range(1, 20) yields 1 to 19, so about 1 in 19 kinematic chests may sink.
			if (Random.Range (1, 20) == 1) {
				InvokeRepeating ("MoveDown", 1f, 0.5f);		
			}
		}
		InvokeRepeating ("checkFall", 0f, 0.1f);
	}
	void OnDisable(){
		CancelInvoke ("checkFall");
		CancelInvoke ("MoveDown");
		CancelInvoke ("detachFallRepeat");
		CancelInvoke ("checkFall2");
		CancelInvoke ("DestroyOutofScreen");
		// A chest disabled mid-sink must not be dragged on down once OnEnable puts it back on its row.
		sinkTween.Kill ();
	}

	void OnTriggerEnter(Collider other){

		// Every bullet but the dash takes this first branch; the dash has its own block below.
		if (other.tag.Contains ("Bullet") && !other.CompareTag ("BulletDash")) {
			if (other.CompareTag ("BulletHero")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack;
				TileHealth ();
			} else if (other.CompareTag ("BulletLaser")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= 3;
				TileHealth ();
			} else {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife--;
				TileHealth ();
			}
		}

		// canPause lets only the first dash per enable pause and damage the chest.
		if (other.CompareTag ("BulletDash")) {
			if (canPause) {
				canPause = false;
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				Timing.RunCoroutine (PauseBlock ());
				platformLife -= 5;
				TileHealth ();
			}
		}
	}
	void OnCollisionEnter(Collision other){
		if (other.collider.CompareTag ("Meteor")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			platformLife -= 20;
			TileHealth ();
		}
	}

	void checkFall(){
		if(isThisKinematic == false){
			RaycastHit hit;
			// Within 0.5 units above a Platform the chest is held as kinematic; otherwise physics
			// lets it fall.
			if (Physics.Raycast (transform.position, -Vector3.up, out hit, 0.5f) && hit.collider.gameObject.CompareTag ("Platform")) {
				thisRigid.isKinematic = true;
			} else {
				thisRigid.isKinematic = false;
			}
		}
	}
	void checkFall2(){
		RaycastHit hit;
		// The chest stays kinematic only while a kinematic Platform is within 0.8 units above, so
		// it falls once that block stops being kinematic.
		if (Physics.Raycast (transform.position, Vector3.up, out hit, 0.8f) && hit.collider.gameObject.CompareTag ("Platform") && hit.collider.gameObject.GetComponent <Rigidbody>().isKinematic == true) {
			thisRigid.isKinematic = true;
		} else {
			thisRigid.isKinematic = false;
		}
	}
	/// <summary>
	/// checkFall is cancelled so it can't override checkFall2, which then polls every 0.01 s.
	/// </summary>
	public void DetachFall(){

		InvokeRepeating ("detachFallRepeat", 0, 0.1f);
		CancelInvoke ("checkFall");
		InvokeRepeating ("checkFall2", 0, 0.01f);
	}

	void detachFallRepeat(){
		// Waits until the chest falls faster than 0.3 units per second, then unparents it, starts
		// the off-screen check and stops this poll.
		if (thisRigid.velocity.y < -0.3f) {
			transform.parent = null;

			InvokeRepeating ("DestroyOutofScreen", 2f, 1f);
			CancelInvoke ("detachFallRepeat");
		} 
	}

	void DestroyOutofScreen() {
		if (transform.position.x < cam.transform.position.x - 10f ||
			transform.position.y < cam.transform.position.y - 10f) {
			gameObject.Recycle();
		}
	}
	IEnumerator<float> SpriteFlash(){
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		edgeRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);

		thisRender.material.color = new Color (1, 1f, 1f, 1f);
		edgeRender.material.color = new Color (1, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds (0.02f);

		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		edgeRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);

		thisRender.material.color = new Color (1, 1f, 1f, 1f);
		edgeRender.material.color = new Color (1, 1f, 1f, 1f);
		thisRender.material = AtlasMaterial;
		edgeRender.material = AtlasMaterial;

		yield return 0;
	}
	/// <summary>
	/// Brief hit-stop: time scale 0.01 for a moment, then back to 1.
	/// </summary>
	IEnumerator<float> PauseBlock(){
		Debug.Log ("START");
		Time.timeScale = 0.01f;

		yield return Timing.WaitForSeconds (0.0005f);

		Time.timeScale = 1f;
		Debug.Log ("END");
		yield return 0f;
	}

	public void TileHealth(){
		// Pays out 10 coins and 5 big coins, restores the shared material, and deactivates the
		// chest rather than recycling it.
		if (platformLife <= 0) {
			for (int i = 1; i <= 10; i ++) {
				Coin.Spawn (new Vector3 (transform.position.x,
					transform.position.y, -0.5f), 
					Quaternion.Euler (0, 0, 0));
			}
			for (int j = 1; j <= 5; j ++) {
				BigCoin.Spawn (new Vector3 (transform.position.x,
					transform.position.y, -0.5f), 
					Quaternion.Euler (0, 0, 0));
			}
			GreenExplosion.Spawn (transform.position, Quaternion.Euler (0, -180, 0));
			thisRender.material = AtlasMaterial;
			edgeRender.material = AtlasMaterial;
			gameObject.SetActive (false);
		}

	}

	void MoveDown(){
		GameObject hero = GameObject.Find ("Hero");
		// Starts when the hero is within a random 1 to 5 units to the left; the check repeats
		// every 0.5 seconds until the slide starts.
		if (transform.position.x - hero.transform.position.x < Random.Range (1, 6)) {
			// speed is the tween's duration in seconds, so a larger value means a slower sink.
			float speed = Random.Range (5f, 10f);
			sinkTween = transform.DOLocalMoveY (-10, speed).SetEase (Ease.Linear);
			// The dust spawns this many units above the chest, one fewer than the parent's child
			// count.
			int childNo = transform.parent.childCount - 1;

			GameObject particle = FallParticle.Spawn (
				transform.position + Vector3.up * childNo, 
				Quaternion.Euler (270, 180, 0));

			particle.transform.DOLocalMoveY (-10, speed).SetEase (Ease.Linear);
			CancelInvoke ("MoveDown");

		}

	}
}
