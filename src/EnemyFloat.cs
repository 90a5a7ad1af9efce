/*
 * A floating enemy that rises after it is enabled, keeps within a band just right of the camera on
 * x, bobs up and down, and at random fires either a rapid volley or homing shots at visible
 * platforms. OnEnable resets state, starts the repeating invokes and floatIn, and floatIn then
 * starts Flying. EnemySwing starts Swing, and Swing rolls EnemyFire; canSwing and isShoot keep
 * bobbing and firing from overlapping. Hits from triggers and collisions lower enemyLife and call
 * EnemyHealth, which on the first zero switches to a fall and runs EnemyExplodeCo, and that
 * coroutine drops coins and recycles the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DarkTonic.MasterAudio;
using MovementEffects;
using DG.Tweening;


public class EnemyFloat : MonoBehaviour {

	/// <summary>
	/// These references are cached once in Awake, so a reused instance keeps them across enables.
	/// </summary>
	GameObject cam;
	GameData gameDataRef;
	Rigidbody thisRigid;
	BoxCollider thisCollider;
	HeroControl heroControlRef;
	ParticleCustom particleCustomRef;

	/// <summary>
	/// Holds only the latest rigidbody DOMove tween, so EnemyHealth can kill it on death; earlier
	/// tweens are no longer referenced.
	/// </summary>
	Tween myTween;

	public GameObject TargetBox;

	GameObject gameManagerRef;
	GameObject heroRef;

	public Material AtlasMaterial;

	SpriteRenderer thisRender;

	public GameObject Fire1;
	public GameObject Fire2;
	public GameObject FireSpark;
	public GameObject FloatSpark;
	public GameObject FloatExplosionSpark;
	public GameObject Coin;
	public GameObject BigCoin;
	public GameObject FollowCharge;
	public GameObject RapidCharge;
	public GameObject PuffSpark;
	public GameObject Ray;
	public GameObject BurningSpark;
	public GameObject BurstSpark;
	public GameObject ExplosionFlash;
	public GameObject BombCollider;

	public GameObject SmokeFX;
	/// <summary>
	/// A smoke particle object parented under this enemy. Emission is off until low health, and
	/// EnemyHealth detaches it.
	/// </summary>
	GameObject SmokeFXChild;


	/// <summary>
	/// Guards EnemyHealth so the death sequence runs once per enable; OnEnable re-arms it.
	/// </summary>
	bool canKill;
	/// <summary>
	/// True only while a new Swing may start. floatIn, both fire coroutines and Swing itself clear
	/// it.
	/// </summary>
	bool canSwing;
	/// <summary>
	/// Set by EnemyFire when a volley is chosen; while it is true, Swing skips its bob.
	/// </summary>
	bool isShoot;

	float yHeight;

	public GameObject SlashParticle;

	/// <summary>
	/// Passed to ExplodeFloatFX at the end of EnemyExplodeCo. Hero contact sets 1 or 3 from the
	/// punch style and most other hits set 2; meteors leave the earlier value.
	/// </summary>
	int damageType;

	/// <summary>
	/// Movement flags read by FixedUpdate on every physics step.
	/// </summary>
	bool thisRigidFlyFwd;
	bool thisRigidFlyBwd;
	bool thisRigidFlyUp;
	bool thisRigidFlyDown;
	bool thisRigidStatic;
	bool thisRigidFall;
	
	public float enemyLife;


	void Awake() {

		// Lookups by exact object name, so these objects must already exist under these names when
		// Awake runs.
		gameManagerRef = GameObject.Find ("GameManager");
		cam = GameObject.Find ("Main Camera");
		heroRef = GameObject.Find ("Hero");
		gameDataRef = gameManagerRef.GetComponent<GameData>();
		thisRender = GetComponent<SpriteRenderer> ();
		thisRigid = GetComponent<Rigidbody>();
		thisCollider = GetComponent<BoxCollider>();
		heroControlRef = heroRef.GetComponent<HeroControl>();
		particleCustomRef = GetComponent<ParticleCustom>();
	}
	
	void OnEnable () {

		//Reset---------
		thisRigidFlyFwd = false;
		thisRigidFlyBwd = false;
		thisRigidFlyUp = false;
		thisRigidFlyDown = false;
		thisRigidStatic = false;
		thisRigidFall = false;
		thisCollider.enabled = true;

		// Pooled instances keep their children between uses, so the smoke child is spawned only
		// when this enemy holds no smoke of its own (a death detaches it); later enables reuse the
		// smoke still attached.
		if (SmokeFXChild == null || SmokeFXChild.transform.parent != transform) {
			GameObject SmokeFXRef = SmokeFX.Spawn (new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler (0, 0, 0));
			SmokeFXRef.transform.SetParent (gameObject.transform);

			SmokeFXChild = SmokeFXRef;
			SmokeFXChild.gameObject.GetComponent<ParticleSystem> ().enableEmission = false;

			SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1.0f;
		}

		//Reset------

		canKill = true;
		isShoot = false;

		// Keeps the hero's capsule from physically colliding with this box collider.
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), GetComponent<BoxCollider> ());

		enemyLife = 20;

		// DestroyOutofScreen first runs after 2 s, then every 2 s. The health and swing polls run
		// every 0.2 s from now, but EnemySwing does nothing until floatIn sets canSwing.
		InvokeRepeating("DestroyOutofScreen", 2, 2);
		InvokeRepeating("EnemyLowHealth", 0, 0.2f);
		InvokeRepeating("EnemySwing", 0, 0.2f);

		// CancelWith ties the coroutine to this object, so it stops along with the object.
		Timing.RunCoroutine (floatIn().CancelWith(gameObject));
	}

	void OnDisable () {
		// Stops every repeating invoke by name so the next enable starts from a clean schedule.
		CancelInvoke("DestroyOutofScreen");
		CancelInvoke("Flying");
		CancelInvoke("EnemySwing");
		CancelInvoke("EnemyLowHealth");
		CancelInvoke("SpriteFlashRed");
		CancelInvoke("SpriteFlashDied");
		CancelInvoke("SpawnExplosionFlash");
	}

	/// <summary>
	/// Each set flag overwrites the whole velocity, so if two were set the later block wins. x
	/// always follows HeroSpeed; with HeroSpeed 6, FlyFwd gives 5 and FlyBwd gives 7.
	/// </summary>
	void FixedUpdate () {
		if (thisRigidStatic == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = 0;
			Velocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = Velocity;
		}

		if (thisRigidFlyUp == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = 3f;
			Velocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = Velocity;
		}	

		if (thisRigidFlyDown == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = -3f;
			Velocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = Velocity;
		}

		if (thisRigidFlyFwd == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = 0;
			Velocity.x = gameDataRef.HeroSpeed - 1f;
			thisRigid.velocity = Velocity;
		}

		if (thisRigidFlyBwd == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = 0;
			Velocity.x = gameDataRef.HeroSpeed + 1f;
			thisRigid.velocity = Velocity;
		}

		if (thisRigidFall == true) {
			Vector3 Velocity = thisRigid.velocity;
			Velocity.y = -1f;
			Velocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = Velocity;
		}
	}

	/// <summary>
	/// Uses the offset d = cam.x − enemy.x. If cam.x is 10 and the enemy is at 14, d is −4, which
	/// is below −3, so FlyFwd slows it by 1. At 10.5, d is −0.5, which is above −1, so FlyBwd
	/// speeds it up. Between those, it keeps pace.
	/// </summary>
	void Flying () {

			if (cam.transform.position.x - (transform.position.x) < -3f) {			
				thisRigidFlyFwd = true;
				thisRigidFlyBwd = false;
				thisRigidStatic = false;
			}

			else if (cam.transform.position.x - (transform.position.x) > -1f) {
				thisRigidFlyFwd = false;
				thisRigidFlyBwd = true;
				thisRigidStatic = false;
			}

			else {
				thisRigidFlyBwd = false;
				thisRigidFlyFwd = false;
				thisRigidStatic = true;

			}
	}

	/// <summary>
	/// Rises at 3 units/s for a random 2–3.5 s, so 6–10.5 units. Only then does horizontal tracking
	/// start every 0.3 s and swinging become allowed.
	/// </summary>
	IEnumerator<float> floatIn () {
		canSwing = false;
		thisRigidFlyUp = true;
		yield return Timing.WaitForSeconds (Random.Range(2.0f, 3.5f));
		thisRigidFlyUp = false;
		InvokeRepeating("Flying", 0, 0.3f);

		canSwing = true;

		yield return 0;
	}

	/// <summary>
	/// Sinks at 3 units/s for 1.5 s, so 4.5 units, and leaves canSwing false.
	/// </summary>
	IEnumerator<float> floatOut () {
		canSwing = false;
		thisRigidFlyDown = true;
		yield return Timing.WaitForSeconds (1.5f);
		thisRigidFlyDown = false;

		yield return 0;

	}

	void EnemyFire () {

		// The integer Range excludes its upper bound, so 0, 1 and 2 are equally likely. That gives
		// one chance in three each for a rapid volley, a follow volley or no shot.
		int randomFire = Random.Range (0, 3);

		if (randomFire == 1) {
			isShoot = true;
			// Stops any running Swing, including the one that called this, so bobbing cannot
			// overlap the volley.
			Timing.KillCoroutines("swingTag");
			Timing.RunCoroutine (FireRapid().CancelWith(gameObject));
		} 

		else if (randomFire == 2) {
			isShoot = true;
			Timing.KillCoroutines("swingTag");
			Timing.RunCoroutine (FireFollow ().CancelWith (gameObject));
		}

		else 
			isShoot = false;

	}

	/// <summary>
	/// Charges for 0.5 s, then fires homing shots at visible platforms. It pushes the enemy 2 units
	/// right, and after 1 s it allows swinging again.
	/// </summary>
	IEnumerator<float> FireFollow () {
		canSwing = false;


		MasterAudio.PlaySound ("Charge", 1f);
		GameObject followChargeRef = FollowCharge.Spawn (new Vector3(transform.position.x - 0.4f, transform.position.y - 0.08f, 0), Quaternion.Euler(0, 0, 0));
		followChargeRef.transform.SetParent (gameObject.transform);
		yield return Timing.WaitForSeconds (0.5f);
		PuffSpark.Spawn(new Vector3(transform.position.x + 0.2f, transform.position.y - 0.08f, 0), Quaternion.Euler(0, 0, 0));

		List<GameObject> platformList = new List<GameObject> ();
		GameObject[] platformTag = GameObject.FindGameObjectsWithTag ("Platform");

		if (platformTag.Length > 0) {
			for (int Index = 0; Index < platformTag.Length; Index++) {
				if (platformTag [Index].GetComponent<SpriteRenderer> ().isVisible) {
					platformList.Add (platformTag [Index]);
				}
			}
		}
			
		// Runs at most five times, and each chosen platform is removed, so no two shots share a
		// target. With three visible platforms, three shots are fired and the loop breaks.
		for (int i = 0; i <= 4; i++) {
			if (platformList.Count == 0) {
				break;
			}
			GameObject platformRef = platformList [Random.Range (0, platformList.Count)];
			GameObject fire1Ref = Fire1.Spawn (new Vector3 (transform.position.x - 1, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 0));
			// Places a rotated target marker one unit lower on z than the platform.
			TargetBox.Spawn (platformRef.transform.position - new Vector3 (0, 0, 1), Quaternion.Euler (0, 0, 45f));
			fire1Ref.GetComponent<TwoDHomingMissiles.FollowFireEnemyController> ().mainTarget = platformRef;
			platformList.Remove (platformRef);
		}

		myTween = thisRigid.DOMove(gameObject.transform.position + Vector3.right * 2 ,0.5f, false);

		yield return Timing.WaitForSeconds (1);
		canSwing = true;
		isShoot = false;

		yield return 0;
	}

	/// <summary>
	/// Fires 16 shots 0.1 s apart, about 1.6 s in total, each followed by a 0.5-unit push right
	/// over 0.2 s. EnemyHealth does not kill this coroutine, so the life checks stop the volley
	/// early and keep a dying enemy from swinging again.
	/// </summary>
	IEnumerator<float> FireRapid () {
		canSwing = false;

		MasterAudio.PlaySound ("Charge", 1f);
		GameObject rapidChargeRef = RapidCharge.Spawn (new Vector3(transform.position.x - 0.4f, transform.position.y - 0.08f, 0), Quaternion.Euler(0, 0, 0));
		rapidChargeRef.transform.SetParent (gameObject.transform);
		yield return Timing.WaitForSeconds (0.5f);

		for (int i = 0; i < 16; i++) {
			if (enemyLife <= 0) {
				break;
			}

			Fire2.Spawn (new Vector3(transform.position.x - 0.4f, transform.position.y + 0.16f, -0.4f), Quaternion.Euler(0, 0, 0));
			FireSpark.Spawn(new Vector3(transform.position.x + 0.2f, transform.position.y - 0.08f, 0), Quaternion.Euler(0, 0, 0));

			yield return Timing.WaitForSeconds (0.1f);
			myTween = thisRigid.DOMove(gameObject.transform.position + Vector3.right * 0.5f ,0.2f, false);
		}
		yield return Timing.WaitForSeconds (1);

		if (enemyLife > 0) {
			canSwing = true;
			isShoot = false;
		}

		yield return 0;
	}


	void OnTriggerEnter (Collider other) {
		// HeroBullet tags scale HeroAttack. With HeroAttack 4, BulletHero2.5 deals 10 and takes
		// life from 20 to 10. Follow, common and unknown bullets deal 1.
		if (other.tag.Contains ("Bullet")) {
			if (other.CompareTag("BulletHero1.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= gameDataRef.HeroAttack;
				damageType = 2;
			} else if (other.CompareTag("BulletHero1.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= gameDataRef.HeroAttack * 1.5f;
				damageType = 2;
			} else if (other.CompareTag("BulletHero2.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= gameDataRef.HeroAttack * 2f;
				damageType = 2;
			} else if (other.CompareTag("BulletHero2.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= gameDataRef.HeroAttack * 2.5f;

				damageType = 2;
			} else if (other.CompareTag("BulletHero3.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= gameDataRef.HeroAttack * 3f;
				damageType = 2;
			} else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= 1;
				damageType = 2;
			} else if (other.CompareTag ("BulletDash")) {
				// This pause is not tied to this object, so the time scale is restored even if the
				// enemy is recycled during it.
				Timing.RunCoroutine (PauseBlock ());
				enemyLife -= 5;
				damageType = 2;
			} else {
				Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
				MasterAudio.PlaySound ("Enemy Hurt", 1f);
				enemyLife -= 1;
				damageType = 2;
			}
			EnemyHealth ();
		}

		// Contact with the hero triggers the hero's slash, knocks this enemy 5 units right and
		// costs it 3 life. Punch style 1 maps to damageType 1 and style 2 to 3; any other style
		// leaves it unchanged.
		if (other.CompareTag("Hero")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
			heroControlRef.HeroSlash ();
			Timing.RunCoroutine (KnockBack ());

			enemyLife -= 3;
			if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 1 ) {
				damageType = 1;
			} else if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 2 ) {
				damageType = 3;
			}
			EnemyHealth ();
		}
	}

	/// <summary>
	/// damageType is read only about 3.5 s after death starts, so setting it after EnemyHealth here
	/// still reaches the explosion.
	/// </summary>
	void OnCollisionEnter (Collision other) {

		if (other.collider.CompareTag("Platform")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
			other.gameObject.GetComponent<Platform>().platformLife -= 3;
			other.gameObject.GetComponent<Platform>().TileHealth();
			enemyLife -= 3;
			EnemyHealth ();
			damageType = 2;

		}
		if (other.collider.CompareTag("Enemy")) {
			// Enemies are matched by the instantiated clone name. Any other enemy name falls
			// through, and neither side takes damage.
			if (other.collider.name == "Enemy Human(Clone)") {
				other.gameObject.GetComponent<EnemyHuman>().enemyLife -= 1.5f;
				other.gameObject.GetComponent<EnemyHuman>().EnemyHealth();
				enemyLife -= 3;
				EnemyHealth ();
				damageType = 2;
			} else if (other.collider.name == "Enemy Human Warrior(Clone)") {
				other.gameObject.GetComponent<EnemyHumanWarrior>().enemyLife -= 1.5f;
				other.gameObject.GetComponent<EnemyHumanWarrior>().EnemyHealth();
				enemyLife -= 3;
				EnemyHealth ();
				damageType = 2;
			} else if (other.collider.name == "Enemy Human Senior(Clone)") {
				other.gameObject.GetComponent<EnemyHumanSenior>().enemyLife -= 1.5f;
				other.gameObject.GetComponent<EnemyHumanSenior>().EnemyHealth();
				enemyLife -= 3;
				EnemyHealth ();
				damageType = 2;
			} else if (other.collider.name == "Enemy Drone(Clone)") {
				other.gameObject.GetComponent<EnemyDrone>().enemyLife -= 1.5f;
				other.gameObject.GetComponent<EnemyDrone>().EnemyHealth();
				enemyLife -= 3;
				EnemyHealth ();
				damageType = 2;
			}
		}
		// 50 damage is more than the 20 set on enable, so from full life a meteor always starts
		// the death sequence.
		if (other.collider.CompareTag("Meteor")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith(gameObject));
			enemyLife -= 50;
			EnemyHealth ();
		}
	}

	

	/// <summary>
	/// Polled every 0.2 s. Swing clears canSwing at its start, so polls during a bob do not start a
	/// second one.
	/// </summary>
	void EnemySwing () {
		if (canSwing) {
			Timing.RunCoroutine (Swing ().CancelWith(gameObject), "swingTag");
		}
	}




	/// <summary>
	/// When not shooting, it records y, rises 0.2 over 0.5 s and waits 1 s, then sinks 0.2 from the
	/// current y and waits 0.5 s. It then rolls a shot, and only if none fires does it return to
	/// yHeight and allow swinging again.
	/// </summary>
	IEnumerator<float> Swing () {
		if (!isShoot) {
		canSwing = false;
		yHeight = transform.position.y;

		transform.DOLocalMoveY (transform.position.y + 0.2f, 0.5f, false).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds (1f);
		transform.DOLocalMoveY (transform.position.y - 0.2f, 0.5f, false).SetEase(Ease.Linear);

		yield return Timing.WaitForSeconds (0.5f);
		}

		EnemyFire ();

		if (!isShoot) {
		// Back to the height the bob began at, so bobs without a shot do not sink the enemy.
		transform.DOLocalMoveY (yHeight, 0.5f, false).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds (0.5f);
		canSwing = true;
		}

		yield return 0;
	}

	//-----------------------------
	//-----------------------------
	IEnumerator<float> SpriteFlash () {
		// Channel values above the usual 0–1 range give a bright flash. Reading renderer.material
		// makes a per-object copy, and assigning AtlasMaterial at the end returns to the shared
		// one.
		thisRender.material.color =  new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color =  new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		thisRender.material = AtlasMaterial;
		yield return 0;
	}

	/// <summary>
	/// Scheduled repeatedly by EnemyLowHealth and by the death sequence. Each call tints light red
	/// after a random 0.1–0.3 s delay.
	/// </summary>
	void SpriteFlashRed () {
		Timing.RunCoroutine (SpriteFlashRedCo ().CancelWith(gameObject));

	}

	IEnumerator<float> SpriteFlashRedCo () {
		yield return Timing.WaitForSeconds (Random.Range(0.1f, 0.3f));
		thisRender.material.color = new Color(1, 0.7f, 0.7f,1);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1, 1, 1,1);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material = AtlasMaterial;

		yield return 0;
	}

	void SpriteFlashDied () {
		Timing.RunCoroutine (SpriteFlashDiedCo ().CancelWith(gameObject));
	}

	IEnumerator<float> SpriteFlashDiedCo () {
		thisRender.material.color = new Color(1, 0.7f, 0.7f,1);
		yield return Timing.WaitForSeconds (0.01f);
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds (0.01f);
		thisRender.material = AtlasMaterial;

		yield return 0;

	}


	/// <summary>
	/// Slows the game to 1% speed, then restores full speed after a very short wait.
	/// </summary>
	IEnumerator<float> PauseBlock () {
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds (0.0005f);
		Time.timeScale = 1f;

		yield return 0;
	}

	/// <summary>
	/// Pushes the rigidbody 5 units right over 0.5 s.
	/// </summary>
	IEnumerator<float> KnockBack () {
		myTween = thisRigid.DOMove(gameObject.transform.position + Vector3.right * 5 ,0.5f, false);
		yield return 0;
	}

	//-----------------------------

	public void EnemyHealth () {
		// Runs once per enable. It stops movement and swinging, starts the red flashing and
		// explosion flashes, and disables the collider so no further hits land. It then sets a −1
		// fall speed.
		if (enemyLife <= 0 && canKill) {
			CancelInvoke("Flying");
			CancelInvoke("EnemySwing");
			InvokeRepeating("SpriteFlashRed", 0, 0.2f);
			InvokeRepeating("SpriteFlashDied", 0, 0.03f);
			InvokeRepeating("SpawnExplosionFlash", 0, 0.35f);
			thisCollider.enabled = false;

			thisRigidFlyFwd = false;
			thisRigidFlyBwd = false;
			thisRigidFlyUp = false;
			thisRigidFlyDown = false;
			thisRigidStatic = false;
			thisRigidFall = true;

			canKill = false;

			myTween.Kill ();

			Timing.KillCoroutines("swingTag");

			// The smoke trail is stopped and detached, so it is not carried along with this object
			// after the recycle.
			SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0;
			SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
			SmokeFXChild.transform.parent = null;

			Timing.RunCoroutine (EnemyExplodeCo ().CancelWith(gameObject));
		}
	}

	void EnemyLowHealth () {
		// While life is in (0, 5], each 0.2 s tick starts another repeating SpriteFlashRed and
		// plays Smoking again. OnDisable cancels them all.
		if (enemyLife <= 5 && enemyLife > 0) {
			InvokeRepeating("SpriteFlashRed", 0, 0.2f);
			SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
			MasterAudio.PlaySound ("Smoking", 1f);
		}
	}

	/// <summary>
	/// Returns 0 or 180 with equal chance.
	/// </summary>
	int Flip () {
		int myRandom;
	
		if (Random.Range(0,2) == 1) {
			myRandom = 0;
		} else {
			myRandom = 180;
		}

		return myRandom;
	
	}

	/// <summary>
	/// Attaches burning and explosion sparks and waits 15 × 0.2 + 0.5 = 3.5 s while the enemy
	/// falls. It then drops five coins and one big coin, a flash and three bomb colliders, plays
	/// the explode effect and recycles itself.
	/// </summary>
	IEnumerator<float> EnemyExplodeCo () {
		GameObject BurningSparkRef = BurningSpark.Spawn (new Vector3 (transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (270, 90, 0));
		BurningSparkRef.transform.SetParent (gameObject.transform);

		GameObject FloatExplosionSparkRef = FloatExplosionSpark.Spawn (new Vector3 (transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (0, 0, 0));
		FloatExplosionSparkRef.transform.SetParent (gameObject.transform);

		for (int j = 1; j <= 15; j++) {
			yield return Timing.WaitForSeconds (0.2f);

		}
		yield return Timing.WaitForSeconds (0.5f);
		// Detached so the explosion spark stays in place instead of following this object into the
		// pool.
		FloatExplosionSparkRef.transform.parent = null;
		// So is the burning spark if it is still here, or it would ride this object's next life.
		if (BurningSparkRef.transform.parent == transform) BurningSparkRef.transform.parent = null;

		for (int l = 1; l <= 5; l++) {
			Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (0, 0, 0));
		}
		BigCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (0, 0, 0));


		ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));

		BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
		BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
		BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));


		particleCustomRef.ExplodeFloatFX (damageType);

		// Restores the shared material that the flash coroutines replaced with an instance.
		thisRender.material = AtlasMaterial;


		MasterAudio.PlaySound ("Short Explosion", 1f);
		// Ends the Smoking sound started by the low-health poll.
		MasterAudio.StopAllOfSound ("Smoking");

		gameObject.Recycle ();
		yield return 0;
	}

	void SpawnExplosionFlash() {
		// The flash is offset at random up to ±1 in x and y and set 0.2 lower on z. Its scale
		// falls between 0.10 and 0.14.
		GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(gameObject.transform.position.x + Random.Range(-1.0f, 1.0f), gameObject.transform.position.y + Random.Range(-1.0f, 1.0f), gameObject.transform.position.z -0.2f), Quaternion.Euler(0, 0, 0));
		ExplosionFlashRef.transform.localScale = new Vector3(0.12f + Random.Range(-0.02f, 0.02f), 0.12f + Random.Range(-0.02f, 0.02f), 1);
	}

	//---------

	void DestroyOutofScreen () {
		// This trips when the enemy is more than 10 units left of or below the camera. It recycles
		// child 1 and then itself only when there is more than one child; otherwise the enemy
		// stays.
		if (gameObject.transform.position.x < (cam.transform.position.x - 10) || gameObject.transform.position.y < (cam.transform.position.y - 10)) {
			if (gameObject.transform.childCount > 1) {
				gameObject.transform.GetChild (1).Recycle ();
				gameObject.Recycle ();
			}
		}
	}
}
