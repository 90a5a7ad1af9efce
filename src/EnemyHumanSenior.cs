/*
 * Drives a pooled flying enemy that keeps ahead of a scrolling camera, moves between platforms,
 * attacks the hero and dies into coins and effects. Awake caches scene objects. OnEnable resets
 * state and starts three repeating timers: ChaseCo for movement, EnemyFire for attack rolls and
 * DestroyOutofScreen for cleanup. Update and FixedUpdate choose and apply a base velocity, while
 * DOTween moves started by Chase and the attack coroutines shift the rigidbody on top of it.
 * canFire and canRaycast act as shared locks, cleared by each move or attack until it ends. Every
 * damage source ends in EnemyHealth, which handles low-health smoke and flashing and the death
 * that returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class EnemyHumanSenior : MonoBehaviour
{

	// On OBJECT POOL

	//=======================================================

	GameObject cam;
	GameData gameDataRef;
	GameObject heroRef;
	Rigidbody thisRigid;
	HeroControl heroControlRef;
	ParticleCustom particleCustomRef;
	public Material AtlasMaterial;

	RaycastHit jumpHit;

	bool canRaycast;
	int canRaycastLoop;

	SpriteRenderer thisRender;
	Tween myTween;

	void Awake(){

		// The scene must hold objects named exactly "Main Camera", "Hero" and "GameManager", the
		// last with GameData, or GameObject.Find returns null and Awake throws.
		cam = GameObject.Find ("Main Camera");
		heroRef = GameObject.Find ("Hero");
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData>();

		thisRender = GetComponent<SpriteRenderer>();
		thisRigid = GetComponent<Rigidbody> ();
		heroControlRef = heroRef.GetComponent<HeroControl>();
		particleCustomRef = GetComponent<ParticleCustom>();

		// These waits are built once and shared by SpriteFlash, SpriteFlashRed and the attack
		// coroutines instead of being allocated on each yield.
		shortWait = new WaitForSeconds(0.02f);
		longWait = new WaitForSeconds(0.5f);
	}

	void OnEnable(){

		// Physical contact between the hero's capsule and this box is ignored; hero hits are read
		// through the "Hero" tag in OnTriggerEnter instead.
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider>(),  GetComponent<BoxCollider>());
		// A pooled object keeps the velocity from its last life, so x and y are zeroed before it
		// starts again.
		Vector3 ZeroSpeed = thisRigid.velocity; ZeroSpeed.y = 0; ZeroSpeed.x = 0; 
		thisRigid.velocity = ZeroSpeed;

		// Every life starts at 10 with all locks open, because disabling the object stopped any
		// coroutine that would have reopened them.
		enemyLife = 10; canFire = true; canRaycast = true; isVulnerable = true;
		canRaycastLoop = 0;
		// A new smoke trail is spawned each life because EnemyHealth detaches the old one on
		// death.
		GameObject SmokeTrailRef = ObjectPoolExtensions.Spawn (SmokeFX, new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler (0f, 0f, 0f));
		SmokeTrailRef.transform.SetParent (gameObject.transform);
		// DestroyOutofScreen takes the smoke as child index 1, so index 0 must be another child
		// already on the prefab.
		SmokeFXChild = SmokeTrailRef;
		// Smoke stays off until EnemyHealth sees life at 4 or less.
		SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
		SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1f;
				
		// OnDisable cancels these same timers by name, so a recycled enemy carries no schedule
		// into its next life. DestroyOutofScreen first runs after 2 s, then every 2 s.
		InvokeRepeating ("ChaseCo", 0, 0.4f);
		InvokeRepeating ("EnemyFire", 0, 0.4f);
		InvokeRepeating ("DestroyOutofScreen", 2, 2);

	}
		
	void OnDisable(){
		// SpriteFlashRed may have been scheduled several times by EnemyHealth; cancelling by name
		// clears all of them.
		CancelInvoke ("EnemyFire");
		CancelInvoke ("DestroyOutofScreen");
		CancelInvoke ("ChaseCo");
		CancelInvoke ("SpriteFlashRed");
	}

	public GameObject Fire1, FireSpark, Missile, SlashParticle, SmokeFX;
	GameObject SmokeFXChild;
	public GameObject Coin, BigCoin, RedChargeSpark, BlueChargeSpark, LaserBladeRef, PuffSpark, GroundFire, ExplosionFlash;
	GameObject LaserBladeChild;
	bool canFire;
	bool isVulnerable;
	WaitForSeconds shortWait, longWait;

	int damageType;

	/// <summary>
	/// Update sets exactly one of these per frame, Fwd or Static, and FixedUpdate applies it.
	/// </summary>
	bool thisRigidFlyRight, thisRigidFlyLeft, thisRigidFlyFwd, thisRigidFlyUp, thisRigidFlyDown, thisRigidStatic;

	void FixedUpdate(){

		// Each set flag overwrites x and y velocity every physics step and keeps z. With only Fwd
		// or Static set, the body either matches the hero's speed in x with no vertical drift or
		// is held still in x and y.
		if (thisRigidFlyRight) {
			Vector3 FlyingSpeed = thisRigid.velocity; FlyingSpeed.x = gameDataRef.HeroSpeed; FlyingSpeed.y = 0;
			thisRigid.velocity = FlyingSpeed;
		}
		if (thisRigidFlyLeft) {
			Vector3 FlyingSpeed = thisRigid.velocity; FlyingSpeed.x = gameDataRef.HeroSpeed; FlyingSpeed.y = 0;
			thisRigid.velocity = FlyingSpeed;
		}
		if (thisRigidFlyFwd) {
			Vector3 FlyingSpeed = thisRigid.velocity; FlyingSpeed.x = gameDataRef.HeroSpeed; FlyingSpeed.y = 0;
			thisRigid.velocity = FlyingSpeed;
		}
		if (thisRigidFlyUp) {
			Vector3 FlyingSpeed = thisRigid.velocity; FlyingSpeed.y = 3f; FlyingSpeed.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = FlyingSpeed;
		}
		if (thisRigidFlyDown) {
			Vector3 FlyingSpeed = thisRigid.velocity; FlyingSpeed.y = -3f; FlyingSpeed.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = FlyingSpeed;
		}
		if (thisRigidStatic) {
			Vector3 ZeroSpeed = thisRigid.velocity; ZeroSpeed.y = 0; ZeroSpeed.x = 0; 
			thisRigid.velocity = ZeroSpeed;
		}
	}

	void Update(){

		// The threshold is rolled every frame as 2, 3 or 4, because the int range excludes 5. An
		// enemy under 2 units ahead of the camera always flies forward, one 4 or more ahead always
		// stands still, and between those it flips frame to frame; at 3.5 it moves only on a roll
		// of 4.
		if (transform.position.x - cam.transform.position.x < UnityEngine.Random.Range (2, 5)) {
			thisRigidFlyRight = false; thisRigidFlyLeft = false; thisRigidStatic = false; thisRigidFlyUp = false; thisRigidFlyDown = false; thisRigidFlyFwd = true;
		} else {
			thisRigidFlyRight = false; thisRigidFlyLeft = false; thisRigidFlyFwd = false; thisRigidFlyUp = false; thisRigidFlyDown = false; thisRigidStatic = true;
		}

	}

	void EnemyFire(){

		// Range(0, 21) gives 0 to 20, so each value has a 1 in 21 chance per 0.4 s tick. On 9, a
		// started ground fire has already cleared canFire before the basic shot check below, so
		// that shot fires only when the ground fire's own checks failed.
		int ShootChance = UnityEngine.Random.Range (0, 21);

		if (ShootChance == 20) {

			// Special attacks need the hero between 3 and 8 units to the left, the enemy facing
			// left at y 180, and no move or attack under way.
			if (transform.position.x - heroRef.transform.position.x > 3) {

				if (transform.position.x - heroRef.transform.position.x < 8) {

					if (Mathf.Round(transform.rotation.eulerAngles.y) == 180) {

						if (canRaycast && canFire) {
							StartCoroutine ("FireMissile");
						}
					}
				}
			}
		}
			
		if (ShootChance == 9) {

			if (transform.position.x - heroRef.transform.position.x > 3) {

				if (transform.position.x - heroRef.transform.position.x < 8) {

					if (Mathf.Round(transform.rotation.eulerAngles.y) == 180) {

						if (canRaycast && canFire) {
							StartCoroutine ("FireGroundBullet");
						}
					}
				}
			}
		}

		if (ShootChance == 10) {

			if (transform.position.x - heroRef.transform.position.x > 3) {

				if (transform.position.x - heroRef.transform.position.x < 8) {

					if (Mathf.Round(transform.rotation.eulerAngles.y) == 180) {

						if (canRaycast && canFire) {
							StartCoroutine ("LaserBlade");
						}
					}
				}
			}
		}

		if (ShootChance == 8 || ShootChance == 9) {

			// The basic shot needs the hero less than 7 units to the left or anywhere to its
			// right, and checks only canFire, not canRaycast.
			if (transform.position.x - heroRef.transform.position.x < 7) {

				if (transform.position.x - heroRef.transform.position.x < 8) {

					if (Mathf.Round (transform.rotation.eulerAngles.y) == 180) {

						if (canFire) {
							// The shot leaves 0.65 left of centre, facing left; the spark gets a
							// random z tilt of 0 to 89 degrees.
							ObjectPoolExtensions.Spawn (Fire1, new Vector3 (transform.position.x - .65f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 180f, 0f));
							ObjectPoolExtensions.Spawn (FireSpark, new Vector3 (transform.position.x - .6f, transform.position.y - 0.08f, transform.position.z - 1.0f), Quaternion.Euler (0f, 0f, UnityEngine.Random.Range (0, 90)));
						}

					}

				}

			}
		}

	}
		
	/// <summary>
	/// Locks, charges for 0.5 s, fires, recoils, then unlocks, taking about 1 s in all.
	/// </summary>
	IEnumerator FireMissile(){

		canFire = false; canRaycast = false;
		// Chase is started by name, so it can be stopped by name. Cancelling ChaseCo and killing
		// the current tween keeps movement from fighting the recoil.
		StopCoroutine ("Chase"); CancelInvoke ("ChaseCo"); myTween.Kill (); 

		MasterAudio.PlaySound ("Charge");
		// The spark is parented so it follows the enemy during the charge.
		GameObject RedChargeSparkRef = ObjectPoolExtensions.Spawn (RedChargeSpark, new Vector3 (transform.position.x - 0.4f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
		RedChargeSparkRef.transform.SetParent (gameObject.transform);

		yield return longWait;

		MasterAudio.PlaySound ("Missile Puff");
		ObjectPoolExtensions.Spawn (PuffSpark, new Vector3 (transform.position.x - .2f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
		ObjectPoolExtensions.Spawn (Missile, new Vector3 (transform.position.x - .2f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
		// The recoil pushes 2 units right over 0.5 s. Waiting on the tween holds the locks until
		// it ends.
		myTween = thisRigid.DOMove (gameObject.transform.position + Vector3.right * 2f, .5f);

		yield return myTween.WaitForCompletion ();

		canFire = true;
		canRaycast = true;
		// ChaseCo was cancelled at the start, so without this call the enemy would not move again
		// after attacking.
		InvokeRepeating ("ChaseCo", 0, 0.4f);

		yield return 0;
	}

	IEnumerator FireGroundBullet(){

		canFire = false; canRaycast = false;
		StopCoroutine ("Chase"); CancelInvoke ("ChaseCo"); myTween.Kill ();

		MasterAudio.PlaySound ("Charge");
		GameObject BlueChargeSparkRef = ObjectPoolExtensions.Spawn (BlueChargeSpark, new Vector3 (transform.position.x - 0.4f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
		BlueChargeSparkRef.transform.SetParent (gameObject.transform);

		yield return longWait;

		ObjectPoolExtensions.Spawn (PuffSpark, new Vector3 (transform.position.x - .2f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));

		// The result lies between -600 and -200, so every force below points left.
		int randomDistance = UnityEngine.Random.Range (-200, -600);

		MasterAudio.PlaySound ("Enemy Senior Ground Fire");
		for (int i = 0; i <= 2; i++) {
			GameObject GroundFireRef = ObjectPoolExtensions.Spawn (GroundFire, new Vector3 (transform.position.x - .8f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
			// Integer division comes before scaling. With -300 the three fires get -100, -200 and
			// -300; with -400 they get -133, -266 and -399.
			GroundFireRef.GetComponent<Rigidbody> ().AddForce (randomDistance / 3 * (i + 1), 0, 0);
		}

		myTween = thisRigid.DOMove (gameObject.transform.position + Vector3.right * 2f, .5f);
		yield return myTween.WaitForCompletion ();

		canFire = true;
		canRaycast = true;
		InvokeRepeating ("ChaseCo", 0, 0.4f);

		yield return 0;
	}
	/// <summary>
	/// Charges, draws a blade, lunges at the hero, then retreats right. Chase is not stopped by
	/// name here: cleared canRaycast stops new Chase calls from moving, and the Kill ends the
	/// current move.
	/// </summary>
	IEnumerator LaserBlade(){

		// isVulnerable stays cleared through the charge and lunge and is set again once the lunge
		// tween ends.
		canFire = false;  canRaycast = false; isVulnerable = false;
		CancelInvoke ("ChaseCo"); myTween.Kill ();

		MasterAudio.PlaySound ("Charge");
		GameObject BlueChargeSparkRef = ObjectPoolExtensions.Spawn (BlueChargeSpark, new Vector3 (transform.position.x - 0.4f, transform.position.y - 0.08f, 0), Quaternion.Euler (0f, 0f, 0f));
		BlueChargeSparkRef.transform.SetParent (gameObject.transform);

		yield return longWait;

		MasterAudio.PlaySound ("Enemy Senior Laser Blade");
		// The blade is parented so it travels with the lunge. KnockBack and EnemyHealth test that
		// parent before recycling it.
		LaserBladeChild = ObjectPoolExtensions.Spawn (LaserBladeRef, new Vector3 (transform.position.x - .65f, transform.position.y, -.4f), Quaternion.Euler (0f, 0f, 0f));
		LaserBladeChild.transform.SetParent (gameObject.transform);

		yield return longWait;

		// The hero's position is read once, after the second wait. The lunge takes 1 s and ends 2
		// units to the right of where the hero stood.
		Vector3 heroPos = heroRef.transform.position;

		myTween = thisRigid.DOMove (heroPos + Vector3.right * 2f, 1);
		yield return myTween.WaitForCompletion ();
		isVulnerable = true;

		// The retreat moves 10 or 11 units right over 1 s, because the int range excludes 12.
		myTween = thisRigid.DOMove (gameObject.transform.position + Vector3.right * (UnityEngine.Random.Range(10,12)), 1);
		yield return myTween.WaitForCompletion ();

		// The blade sound and blade are put away only after the retreat; KnockBack and EnemyHealth
		// do the same if the attack is cut short.
		MasterAudio.PauseSoundGroup ("Enemy Senior Laser Blade");
		ObjectPoolExtensions.Recycle (LaserBladeChild);
		canFire = true; 
		canRaycast = true;
		InvokeRepeating ("ChaseCo", 0, 0.4f);

		yield return 0;
	}

	/// <summary>
	/// InvokeRepeating takes a method name, so this wrapper starts a new Chase every 0.4 s.
	/// canRaycast keeps overlapping Chase runs from moving at once.
	/// </summary>
	void ChaseCo(){
		StartCoroutine ("Chase");
	}

	IEnumerator Chase(){
		// Rays hit only layer 9, and each hit must also be tagged "Platform".
		int layerMask = 1 << 9; 

		// While a move tween runs canRaycast is false, so Chase runs started during it end at
		// once.
		if (canRaycast) {
			canRaycastLoop++;

			// The first branch needs the enemy between 1 unit behind and 5 ahead of the camera,
			// plus a 1 in 19 roll, since Range(1, 20) gives 1 to 19. It then drops toward a
			// platform below.
			if (transform.position.x - cam.transform.position.x < 5
			    && transform.position.x - cam.transform.position.x > -1
			    && UnityEngine.Random.Range (1, 20) == 2) {

				RaycastHit hitRight;
				RaycastHit hitDown;

				if (Physics.Raycast (transform.position, Vector3.down, out hitDown, Mathf.Infinity, layerMask) && hitDown.distance > 2 && hitDown.collider.gameObject.CompareTag ("Platform")
				    && Physics.Raycast (transform.position + Vector3.down * 4f, Vector3.right, out hitRight, Mathf.Infinity, layerMask) && hitRight.distance > 3 && hitRight.collider.gameObject.CompareTag ("Platform")) {

					// Range(1, 2) on ints always gives 1, so every drop takes 0.7 s whatever its
					// length.
					float moveDistance = UnityEngine.Random.Range (1, 2);
					float moveTime = moveDistance * 0.7f;
					canRaycast = false;
					// The drop is a float between 1 and the ground distance minus 1.5. With a
					// platform 6 below, it drops 1 to 4.5 units, leaving at least 1.5 above the
					// platform.
					myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.down * UnityEngine.Random.Range (1, hitDown.distance - 1.5f)), moveTime).SetEase(Ease.OutQuad);
					yield return myTween.WaitForCompletion ();
					canRaycast = true;

				} else if (Physics.Raycast (transform.position, Vector3.down, out hitDown, Mathf.Infinity, layerMask) && hitDown.distance > 2 && hitDown.collider.gameObject.CompareTag ("Platform")
				) {

					float moveDistance = UnityEngine.Random.Range (1, 2);
					float moveTime = moveDistance * 0.7f;
					canRaycast = false;
					myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.down * UnityEngine.Random.Range (1, hitDown.distance - 1.5f)), moveTime).SetEase(Ease.OutQuad);
					yield return myTween.WaitForCompletion ();
					canRaycast = true;
				}

			} else if (cam.transform.position.x - transform.position.x > 0) {

				// The enemy is left of the camera's centre here, so it catches up to the right,
				// and the ray decides how far.
				RaycastHit hitRight;
				if (Physics.Raycast (transform.position, Vector3.right, out hitRight, Mathf.Infinity, layerMask) && hitRight.distance > 3 && hitRight.collider.gameObject.CompareTag ("Platform")) {

					// Time is 0.2 s per unit of ray distance, not of the move. A platform 8 to the
					// right gives 1.6 s for a move of 3 to 9 units.
					float moveTime = hitRight.distance * 0.2f;
					canRaycast = false;
					myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.right * UnityEngine.Random.Range (3, hitRight.distance + 1)), moveTime).SetEase(Ease.OutQuad);
					yield return myTween.WaitForCompletion ();
					canRaycast = true;

				}
				
				else if (Physics.Raycast (transform.position, Vector3.right, out hitRight, Mathf.Infinity, layerMask) && hitRight.distance <= 3 && hitRight.collider.gameObject.CompareTag ("Platform")) {
				}
				
				else {

					// With no platform to the right, the move is 12 to 16 units when the camera is
					// more than 2 ahead, otherwise 8 to 11. Both use 0.2 s per unit, so 14 units
					// take 2.8 s.
					if (cam.transform.position.x - transform.position.x > 2) {
						float moveDistance = UnityEngine.Random.Range (12, 17);
						float moveTime = moveDistance * 0.2f;
						canRaycast = false;
						myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.right * moveDistance), moveTime).SetEase (Ease.OutQuad);
						yield return myTween.WaitForCompletion ();
						canRaycast = true;
					} else if (cam.transform.position.x - transform.position.x <= 2) {
						if (cam.transform.position.x - transform.position.x >= -1f) {
							float moveDistance = UnityEngine.Random.Range (8, 12);
							float moveTime = moveDistance * 0.2f;
							canRaycast = false;
							myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.right * moveDistance), moveTime).SetEase (Ease.OutQuad);
							yield return myTween.WaitForCompletion ();
							canRaycast = true;
						}
					}
				}
				
			} else if (Mathf.Abs (transform.position.x - cam.transform.position.x) < 4.5f) {

				// Here the enemy is right of the camera by under 4.5. A platform within 3.5 to the
				// right, found by a ray cast 1 unit lower, makes it rise 3 or 4 units in 0.9 or
				// 1.2 s.
				RaycastHit hitRight;
				if (Physics.Raycast (transform.position - Vector3.up * 1f, Vector3.right, out hitRight, Mathf.Infinity, layerMask) && hitRight.distance < 3.5f && hitRight.collider.gameObject.CompareTag ("Platform")) {

					float moveDistance = UnityEngine.Random.Range (3, 5);
					float moveTime = moveDistance * 0.3f;
					canRaycast = false;
					myTween = thisRigid.DOMove ((gameObject.transform.position + Vector3.up * moveDistance), moveTime).SetEase(Ease.OutQuad);
					yield return myTween.WaitForCompletion ();
					canRaycast = true;

				}
			}
		}

		yield return 0;

	}

	/// <summary>
	/// Sets the y 180 facing that EnemyFire requires before any attack.
	/// </summary>
	void EnemyStop(){
		transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
	}

	//=======================================================

	// SENSORS ON HIT

	void OnTriggerEnter(Collider other){

		// Any tag containing "Bullet" counts, so tags not matched below fall to the last branch
		// for 1 damage.
		if (other.tag.Contains ("Bullet")) {
			
			if (other.CompareTag ("BulletHero1.0")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				// Bullet damage scales HeroAttack by the number in the tag. HeroAttack 2 with
				// "BulletHero2.5" removes 5 of the starting 10.
				enemyLife -= gameDataRef.HeroAttack;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletHero1.5")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 1.5f;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletHero2.0")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletHero2.5")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2.5f;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletHero3.0")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 3;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletFollow") || other.CompareTag ("BulletCommon")) {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= 1;
				damageType = 2;
			}

			else if (other.CompareTag ("BulletDash")) {
				// A dash hit freezes time briefly before damage is applied, so PauseBlock takes
				// the 5 life and checks the health again itself.
				StartCoroutine (PauseBlock ());
			}

			else {
				StartCoroutine (SpriteFlash ());
				MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= 1;
				damageType = 2;
			}

			// This runs after every bullet branch, including the dash, which has taken no damage
			// yet at this point.
			EnemyHealth ();

		}

		// Touching the hero counts as a melee hit: 3 damage, a flash, a knockback and a slash
		// effect.
		if (other.CompareTag("Hero")){
			StartCoroutine (SpriteFlash ());
			StartCoroutine (KnockBack ());

			ObjectPoolExtensions.Spawn (SlashParticle, new Vector3 (transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler (0f, 0f, -90f));
			heroControlRef.HeroSlash ();
			enemyLife -= 3;

			// damageType chooses the death effect. Punch style 1 gives 1 and style 2 gives 3; any
			// other style keeps the value from the last hit.
			if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 1){
				damageType = 1;
			}

			if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 2){
				damageType = 3;
			}

			EnemyHealth ();

		}
	}

	//=======================================================

	void OnCollisionEnter(Collision other){

		// 20 is twice the starting life, so a meteor kills an unhurt enemy in one hit.
		if (other.collider.CompareTag ("Meteor")) {
			StartCoroutine (SpriteFlash ());
			enemyLife -= 20;
			EnemyHealth ();

		}
	}

	IEnumerator SpriteFlash(){

		// Reading material gives this renderer its own copy, so only this enemy changes colour.
		// Components of 10 over-brighten the sprite.
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return shortWait;
		thisRender.material.color = new Color (1f, 1f, 1f, 1f);
		yield return shortWait;
		thisRender.material.color = new Color (10f, 10f, 10f, 10f);
		yield return shortWait;
		thisRender.material.color = new Color (1f, 1f, 1f, 1f);
		// Puts back the shared atlas material in place of the per-renderer copy made by the colour
		// writes.
		thisRender.material = AtlasMaterial;

		yield return 0;
	}

	/// <summary>
	/// EnemyHealth schedules this every 0.2 s once life is low.
	/// </summary>
	void SpriteFlashRed(){
		StartCoroutine (SpriteFlashRedCo ());
	}

	IEnumerator SpriteFlashRedCo(){

		// The random 0.1 to 0.5 s delay makes the runs overlap, giving an irregular pink flicker.
		// The wait is built fresh each time because its length varies.
		yield return new WaitForSeconds (UnityEngine.Random.Range (0.1f, 0.5f));

		thisRender.material.color = new Color (1f, 0.7f, 0.7f, 1f);
		yield return shortWait;
		thisRender.material.color = new Color (1f, 1f, 1f, 1f);

		yield return shortWait;
		thisRender.material = AtlasMaterial;

		yield return 0;
	}

	IEnumerator PauseBlock(){
				
		// WaitForSeconds counts scaled time, so at 0.01 the 0.0005 s wait lasts about 0.05 s of
		// real time, and at least one frame.
		Time.timeScale = 0.01f;
		yield return new WaitForSeconds (0.0005f);
		Time.timeScale = 1f;
		// A dash hit removes 5, half the starting life.
		enemyLife -= 5;
		damageType = 2;
		EnemyHealth ();
		yield return 0;
	}

	IEnumerator KnockBack(){
			
		// Clearing canRaycast holds off Chase and special attacks during the push. Both flags are
		// set true at the end, which also releases the locks of any attack stopped here.
		canRaycast = false;
		// The attacks and Chase are started by name, so these calls stop them.
		StopCoroutine ("FireMissile");
		StopCoroutine ("LaserBlade");
		StopCoroutine ("FireGroundBullet");
		StopCoroutine ("Chase");
		MasterAudio.PauseSoundGroup ("Enemy Senior Laser Blade");
		CancelInvoke ("ChaseCo");
		myTween.Kill();
		// A laser blade cut short is put away as LaserBlade would have.
		if (LaserBladeChild != null && LaserBladeChild.transform.parent == transform) ObjectPoolExtensions.Recycle (LaserBladeChild);
		// The knockback pushes the enemy 5 units right over 0.5 s. ChaseCo is not restarted here,
		// and chasing resumes only through a later attack, which canFire allows again.
		myTween = thisRigid.DOMove (gameObject.transform.position + Vector3.right * 5, .5f);
		yield return myTween.WaitForCompletion ();

		canRaycast = true;
		canFire = true;


		yield return 0;
	}

	//=======================================================

	// SYSTEM

	public float enemyLife;

	int pattern;

	/// <summary>
	/// Called after each damage. Its two checks cannot both pass, and recycling happens only in the
	/// first.
	/// </summary>
	public void EnemyHealth(){
		
		if (enemyLife <= 0) {

			// Death effects are chosen by the damageType of the last hit.
			particleCustomRef.ExplodeSeniorFX (damageType);
			// The smoke is zeroed and detached so it stays behind when this object returns to the
			// pool; OnEnable spawns a new one.
			SmokeFXChild.GetComponent<ParticleSystem> ().startLifetime = 0f; SmokeFXChild.GetComponent<SmokeTrail> ().SmokeTrailStop ();
			SmokeFXChild.transform.parent = null;
			// A laser blade still out is put away, or it would come back on this enemy's next life.
			if (LaserBladeChild != null && LaserBladeChild.transform.parent == transform) ObjectPoolExtensions.Recycle (LaserBladeChild);

			thisRender.material = AtlasMaterial;

			ObjectPoolExtensions.Spawn (ExplosionFlash, new Vector3 (transform.position.x, transform.position.y, -.5f), Quaternion.Euler (0f, 0f, 0f));

			// Three coins and one big coin appear at z -0.5, in front of the sprite.
			for (int i = 1; i <= 3; i++) {
				ObjectPoolExtensions.Spawn (Coin, new Vector3 (transform.position.x, transform.position.y, -.5f), Quaternion.Euler (0f, 0f, 0f));
			}

			ObjectPoolExtensions.Spawn (BigCoin, new Vector3 (transform.position.x, transform.position.y, -.5f), Quaternion.Euler (0f, 0f, 0f));

			MasterAudio.PlaySound ("Long Explosion");
			// The object is recycled last, after every spawn above has read its position.
			ObjectPoolExtensions.Recycle (gameObject);
		}

		// Each hit that leaves life between 0 and 4 calls InvokeRepeating again, so repeated hits
		// stack flash schedules until OnDisable cancels them.
		if (enemyLife <= 4 && enemyLife > 0) {
			SmokeFXChild.gameObject.GetComponent<ParticleSystem> ().enableEmission = true;
			InvokeRepeating ("SpriteFlashRed", 0, 0.2f);
		}

	}

	Vector3 enemyRotation;
	Vector3 y;

	/// <summary>
	/// If the enemy falls 10 units left of or below the camera, it recycles its smoke at child
	/// index 1 and then itself. With one child or none, nothing is recycled and it stays.
	/// </summary>
	void DestroyOutofScreen(){
		
		if (transform.position.x < cam.transform.position.x - 10 || transform.position.y < cam.transform.position.y - 10) {
			if (gameObject.transform.childCount > 1) {
				ObjectPoolExtensions.Recycle (gameObject.transform.GetChild(1));
				ObjectPoolExtensions.Recycle (gameObject);
			}
		}

	}
}
