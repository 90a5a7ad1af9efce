/*
 * Runs a pooled cannon trap that pops up, charges and fires every three seconds, and can be shot
 * or crushed to pieces. Awake caches the parent, its first child (the barrel sprite and animator)
 * and the parent renderer. OnEnable resets life, position and scale and starts two repeating
 * calls, CannonFire and the off-screen check, which OnDisable cancels. Each firing cycle adds one
 * to platformLife, so the cannon gets tougher the longer it lives. Bullet triggers and meteor
 * collisions lower platformLife and call TileHealth, which at zero or below plays an explosion,
 * spawns debris, coins and pickups, and recycles the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;

public class CannonTrap : MonoBehaviour {

	/// <summary>
	/// Hit points: reset to 3.5 on each enable and raised by one at the start of every firing
	/// cycle.
	/// </summary>
	public float platformLife;

	GameObject cam;
	GameObject heroRef;
	GameData gameDataRef;

	public GameObject Coin,
	BigCoin,
	Life,
	BigLife,
	Fuel,
	BigFuel;
	SpriteRenderer cannonRender;
	SpriteRenderer thisParentRender;
	Animator thisAnimator;
	public Material AtlasMaterial;

	public GameObject
	TileDestroyed;
	GameObject TileColliderRef;
	GameObject cannonSprite;

	public GameObject RedCharge;
	public GameObject CannonFire1,
	CannonFire2,
	CannonFire3;
	public GameObject Puff;
	GameObject thisParent;

	public GameObject TrapSmallBody;
	public GameObject TrapBigBody;
	public GameObject TrapOrangeBody;

	void Awake(){
		heroRef = GameObject.Find ("Hero");
		cam = GameObject.Find ("Main Camera");
		gameDataRef = GameObject.Find ("GameManager").GetComponent <GameData> ();

		// The parent's child 0 is both the barrel sprite and the animator holder; this object is a
		// sibling under the same parent.
		cannonSprite = transform.parent.GetChild (0).gameObject;
		thisParent = transform.parent.gameObject;
		cannonRender = cannonSprite.GetComponent <SpriteRenderer> ();
		thisParentRender = thisParent.GetComponent <SpriteRenderer> ();
		thisAnimator = thisParent.transform.GetChild (0).GetComponent <Animator> ();
	}

	void OnEnable(){
		platformLife = 3.5f;
		cannonSprite.transform.localPosition = new Vector3 (0, 0.42f, 0);
		// Zero x scale hides the trap body until CannonFireCo tweens it out to 2.85.
		transform.localScale = new Vector3 (0, 1, 1);
		transform.localPosition = new Vector3 (0, -0.37f, 0);
		InvokeRepeating ("DestroyOutofScreen", 2f, 2f);
		thisAnimator.Play ("Cannon Base", -1, 0);
		// Fires at once and then every 3 s; one cycle ends at about 2.35 s, so cycles never
		// overlap.
		InvokeRepeating ("CannonFire", 0f, 3f);
	}

	void OnDisable(){
		CancelInvoke ("DestroyOutofScreen");
		CancelInvoke ("CannonFire");
	}

	void CannonFire(){
		Timing.RunCoroutine (CannonFireCo ().CancelWith (gameObject));
	}
	/// <summary>
	/// Timeline from a call at t = 0: grow to 2.85 wide by 0.25 s, spawn the red charge at 0.5 s,
	/// fire and run the animation backward at 1.1 s, kick the barrel out and back by about 1.18 s,
	/// then shrink to zero width from 1.35 s to 2.35 s.
	/// </summary>
	IEnumerator<float> CannonFireCo(){

		platformLife ++;
		thisAnimator.SetFloat ("Direction", 1);
		thisAnimator.Play ("Cannon Base", -1, 0);
		transform.DOScale (new Vector3 (2.85f, 1f, 1f), 0.25f).SetEase (Ease.Linear);
		yield return Timing.WaitForSeconds (0.5f);
		Timing.RunCoroutine (CannonCharge ().CancelWith (gameObject));
		yield return Timing.WaitForSeconds (0.6f);
		Timing.RunCoroutine (Fire ().CancelWith (gameObject));
		thisAnimator.SetFloat ("Direction", -1f);
		// NegativeInfinity keeps the current playback point, so the reversed Direction plays the
		// base animation back from where it stands.
		thisAnimator.Play ("Cannon Base", -1, Mathf.NegativeInfinity);
		// Both moves are measured from this object's local x, which OnEnable sets to 0, so the
		// barrel goes to 0.5 and back to 0.
		cannonSprite.transform.DOLocalMoveX(transform.localPosition.x + 0.5f, 0.05f).SetEase (Ease.OutCubic);
		yield return Timing.WaitForSeconds (0.05f);
		cannonSprite.transform.DOLocalMoveX(transform.localPosition.x, 0.03f).SetEase (Ease.OutCubic);
		yield return Timing.WaitForSeconds (0.2f);
		transform.DOScale (new Vector3 (0, 1f, 1f), 1f).SetEase(Ease.InQuad);

		yield return 0f;
	}
	IEnumerator<float> CannonCharge(){
		GameObject redChargeRef = RedCharge.Spawn (new Vector3 (gameObject.transform.position.x - 0.3f, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z), Quaternion.Euler (0, 0, 0));
		// Parented to the trap so the charge effect follows it.
		redChargeRef.transform.SetParent (	gameObject.transform);
		yield return 0f;
	}
	IEnumerator<float> Fire(){

		// Fires only when the hero is at most 8 units to the left; a negative difference, with the
		// hero to the right, also passes.
		if (transform.position.x - heroRef.transform.position.x <= 8f) {

			// The puff and the three flame stages share one muzzle point, 0.5 left of and 0.4
			// above the parent, and the flame stages spawn 0.06 s apart.
			GameObject puffRef = Puff.Spawn (thisParent.transform.position + Vector3.up * 0.4f + Vector3.left * 0.5f,
				             Quaternion.Euler (0, 0, 0));
			puffRef.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
			MasterAudio.PlaySound ("Cannon Fire", 1f);
			CannonFire1.Spawn (thisParent.transform.position + Vector3.up * 0.4f + Vector3.left * 0.5f,
				Quaternion.Euler (0, 0, 0));
			yield return Timing.WaitForSeconds (0.06f);
			CannonFire2.Spawn (thisParent.transform.position + Vector3.up * 0.4f + Vector3.left * 0.5f,
				Quaternion.Euler (0, 0, 0));
			yield return Timing.WaitForSeconds (0.06f);
			CannonFire3.Spawn (thisParent.transform.position + Vector3.up * 0.4f + Vector3.left * 0.5f,
				Quaternion.Euler (0, 0, 0));
			yield return 0f;
		}
	}

	/// <summary>
	/// Callers lower platformLife first; this acts only once it is at or below zero.
	/// </summary>
	public void TileHealth(){
		if (platformLife <= 0) {

			cannonRender.material.color = new Color (10f, 10f, 10f, 10f);
			thisParentRender.material.color = new Color (1f, 1f, 1f, 1f);

			MasterAudio.PlaySound ("Very Short Explosion", 1f);
			TileDestroyed.Spawn (thisParent.transform.position, Quaternion.Euler (0, 0, 0));

			PartsExploded ();
			thisParent.Recycle ();
		}
	}
	void OnTriggerEnter(Collider other){
		// Any tag containing Bullet counts. HeroAttack tags scale damage by their suffix, so
		// BulletHero2.5 with HeroAttack 2 removes 5, and an unmatched bullet tag costs 1.
		if (other.tag.Contains ("Bullet")) {
			if (other.CompareTag ("BulletHero1.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack;
			}else if (other.CompareTag ("BulletHero1.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack *1.5f;
			}else if (other.CompareTag ("BulletHero2.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -=gameDataRef.HeroAttack *2f ;
			}else if (other.CompareTag ("BulletHero2.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -=gameDataRef.HeroAttack *2.5f ;
			}else if (other.CompareTag ("BulletHero3.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack *3f ;
			} else if (other.CompareTag ("BulletFollow")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				platformLife--;
			} else if (other.CompareTag("BulletDash")){
				Timing.RunCoroutine (PauseBlock ());
				platformLife -= 5;
			}else if (other.CompareTag("BulletCommon")){
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				platformLife--;
			} else {
				platformLife--;
			}
			TileHealth ();
		}
	}
	void OnCollisionEnter(Collision other){
		if (other.collider.CompareTag ("Meteor")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			platformLife -= 20;
			TileHealth ();
		}
	}

	/// <summary>
	/// Drops time scale to 0.01 for a brief hit-stop, restores it to 1, then applies the dash's
	/// second 5 of damage.
	/// </summary>
	IEnumerator<float> PauseBlock(){
		Time.timeScale = 0.01f;

		yield return Timing.WaitForSeconds (0.0005f);

		Time.timeScale = 1f;
		platformLife -= 5;

		yield return 0f;
	}

	/// <summary>
	/// Alternates a 10-valued tint with plain white, 0.02 s apart, then gives both renderers the
	/// shared AtlasMaterial again in place of the instances that reading .material creates.
	/// </summary>
	IEnumerator<float> SpriteFlash(){
		cannonRender.material.color = new Color (10f, 10f, 10f, 10f);
		thisParentRender.material.color = new Color (1f, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds (0.02f);

		cannonRender.material.color = new Color (1, 1f, 1f, 1f);
		thisParentRender.material.color = new Color (1f, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds (0.02f);

		cannonRender.material.color = new Color (10f, 10f, 10f, 10f);
		thisParentRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);

		cannonRender.material.color = new Color (1, 1f, 1f, 1f);
		cannonRender.material.color = new Color (1, 1f, 1f, 1f);
		cannonRender.material = AtlasMaterial;
		thisParentRender.material = AtlasMaterial;

		yield return 0;
	}

	/// <summary>
	/// Throws three body parts from this spot, each with a random 0 or 180 degree flip on x and y
	/// and a -90, 0 or 90 degree z turn. It then drops two coins and maybe pickups.
	/// </summary>
	void PartsExploded(){
		int forceRange = 200;
		int forceHeight = 300;
		int rotate;

		if (Random.Range (0, 2) == 1) {
			rotate = Random.Range (-1, 2) * 90;
		} else {
			rotate = Random.Range (0, 2) * 180;
		}

		GameObject body1 = TrapSmallBody.Spawn(
			new Vector3 (transform.position.x,
				transform.position.y,
				transform.position.z), 
			Quaternion.Euler (
				Random.Range (0, 2) * 180,
				Random.Range (0, 2) *180,
				Random.Range (-1, 2) * 90)
		);

		GameObject body2 = TrapBigBody.Spawn(
			new Vector3 (transform.position.x,
				transform.position.y,
				transform.position.z), 
			Quaternion.Euler (
				Random.Range (0, 2) * 180,
				Random.Range (0, 2) * 180,
				Random.Range (-1, 2) * 90)
		);
		GameObject body3 = TrapOrangeBody.Spawn(
			new Vector3 (transform.position.x,
				transform.position.y,
				transform.position.z), 
			Quaternion.Euler (
				Random.Range (0, 2) * 180,
				Random.Range (0, 2) *180,
				Random.Range (-1, 2) * 90)
		);

		// The x push is a random integer from -200 to 199, and y is always 300, since
		// Random.Range(300, 300) returns 300.
		body1.GetComponent <Rigidbody> ().AddForce (
			Random.Range (-1 * forceRange, forceRange),
			Random.Range (forceHeight, forceHeight), 0);
		body2.GetComponent <Rigidbody> ().AddForce (
			Random.Range (-1 * forceRange, forceRange),
			Random.Range (forceHeight, forceHeight), 0);
		body3.GetComponent <Rigidbody> ().AddForce (
			Random.Range (-1 * forceRange, forceRange),
			Random.Range (forceHeight, forceHeight), 0);

		for (int i = 1; i <= 2; i ++) {
			Coin.Spawn (new Vector3 (transform.position.x,
				transform.position.y, -0.5f), 
				Quaternion.Euler (0, 0, 0));
		}
		SpawnPickUp ();
	}
	/// <summary>
	/// Recycles the whole trap once it is 10 units behind or below the camera; checked every 2 s.
	/// </summary>
	void DestroyOutofScreen() {
		if (transform.position.x < cam.transform.position.x - 10f ||
			transform.position.y < cam.transform.position.y - 10f) {
			thisParent.Recycle ();
		}
	}

	/// <summary>
	/// A 1 in 4 chance of 1 to 3 pickups; each is life or fuel at even odds, and big with a 1 in 19
	/// chance.
	/// </summary>
	void SpawnPickUp(){
		if (Random.Range (1, 5) == 1) {
			
			int rand = Random.Range (1, 4);
			for (int i = 1; i <= rand; i++) {
				if (Random.Range (1, 3) == 1) {
					if (Random.Range (1, 20) == 1) {
						BigLife.Spawn (new Vector3 (transform.position.x,
							transform.position.y, -0.5f), 
							Quaternion.Euler (0, 0, 0));		
					} else {
						Life.Spawn (new Vector3 (transform.position.x,
							transform.position.y, -0.5f), 
							Quaternion.Euler (0, 0, 0));		
					}

				} else {
					if (Random.Range (1, 20) == 1) {
						BigFuel.Spawn (new Vector3 (transform.position.x,
							transform.position.y, -0.5f), 
							Quaternion.Euler (0, 0, 0));		
					} else {
						Fuel.Spawn (new Vector3 (transform.position.x,
							transform.position.y, -0.5f), 
							Quaternion.Euler (0, 0, 0));		
					}

				}
			}
		}
	}
}
