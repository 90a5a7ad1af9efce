/*
 * Runs an enemy that throws grenades at the hero when near and may turn and run in +x to flee,
 * jumping gaps and low walls on the way. OnEnable resets its state, starts three repeating invokes
 * (grenade chance, off-screen check, ground probe), and starts two loops: Escape, which moves the
 * enemy, and EnemyEscapeFire, which sometimes stops Escape to throw and then restarts it. The
 * flags canGrenade, canJump, escape and standStill pass state between these loops. Trigger and
 * meteor hits lower enemyLife, and EnemyHealth drops coins and recycles the object once life
 * reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using DarkTonic.MasterAudio;

public class EnemyHumanGrenadier : MonoBehaviour {

	GameObject cam;
	GameData gameDataRef;
	Rigidbody thisRigid;
	GameObject heroRef;
	HeroControl heroControlRef;
	ParticleCustom particleCustomRef;
	CapsuleCollider standingEnemyRef;
	Animator thisAnimator;
	GameObject childLauncher;
	public Material AtlasMaterial;
	/// <summary>
	/// Set every 0.2 s by EnemyJump and read by Escape before any jump.
	/// </summary>
	bool canJump;
	RaycastHit jumpHit;
	/// <summary>
	/// Once true, Escape stops all movement; only OnEnable clears it again.
	/// </summary>
	bool standStill;
	/// <summary>
	/// Set when Escape turns to flee; EnemyEscapeFire throws only while it is true.
	/// </summary>
	bool escape;
	/// <summary>
	/// Escape turns to flee only when this is 1.
	/// </summary>
	int randomEscape;
	/// <summary>
	/// False while a throw runs, so EnemyFire cannot start a second one.
	/// </summary>
	bool canGrenade;
	SpriteRenderer thisRender;
	public GameObject Grenade;
	public GameObject GrenadeSpark;
	public GameObject GoldCoin;


	private const	int STATE_IDLE 	= 1;
	private const	int STATE_RUN 	= 2;
	private const	int STATE_ATTACK = 3;
	private const	int STATE_STAND = 4;

	public GameObject SlashFX;
	public bool isVisible;
	public GameObject SlashParticle;
	int damageType;      // 1 -> Slash, 2-> Shoot, 3 -> Punch
	public GameObject Particle;
	public GameObject ReflectedFire;
	public GameObject ReflectedSpark;

	/// <summary>
	/// Reset to 1.5 on each enable, which sets how many hits of each kind it takes.
	/// </summary>
	public float enemyLife;

	Vector3 enemyRotation;

	void Awake () 
	{
		cam = GameObject.Find("Main Camera");
		heroRef = GameObject.Find ("Hero");
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData >();

		thisAnimator = this.GetComponent<Animator>();
		thisRender =  this.GetComponent<SpriteRenderer>();
		thisRigid = this.GetComponent<Rigidbody>();

		heroControlRef = heroRef.GetComponent<HeroControl>();
		particleCustomRef = GetComponent<ParticleCustom>();

		// OnDisable reactivates this child and puts back its local position and angle.
		childLauncher = this.gameObject.transform.GetChild (0).gameObject;
	}

	void OnEnable () 
	{
		// OnEnable resets everything because the same object is spawned again after Recycle.
		this.transform.localEulerAngles = new Vector3(0, 180, 0);
		Vector3 enemyVelocity = thisRigid.velocity;
		enemyVelocity.y = 0;
		enemyVelocity.x = 0;
		thisRigid.velocity = enemyVelocity;
		Timing.RunCoroutine 	(			changeState(STATE_IDLE,0)		);
		standStill = false;
		escape = false;
		// The integer overload excludes the max, so this is 1 or 2: a one-in-two chance that this
		// enemy flees.
		randomEscape = Random.Range (1, 3);
		canGrenade = true;
		enemyLife = 1.5f;

		// Physics contact with the hero's capsule is turned off; hero hits arrive only through
		// OnTriggerEnter.
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), this.GetComponent<CapsuleCollider> ());

		Timing.RunCoroutine (EnemyEscapeFire ().CancelWith (this.gameObject));
		// The tag, named for this grenadier alone, lets EnemyLaunchGrenade and EnemyEscapeFire kill
		// and restart only its escape loop, leaving the other coroutines running.
		Timing.RunCoroutine (Escape ().CancelWith (this.gameObject), "EscapeCoroutines" + GetHashCode());

		// Invokes keep running on a disabled component, so OnDisable must cancel all three or a
		// reused enemy would run them twice.
		InvokeRepeating ("EnemyFire", 0f, 0.3f);
		InvokeRepeating ("DestroyOutofScreen", 2f, 1.0f);
		InvokeRepeating ("EnemyJump", 0f, 0.2f);

	}

	void OnDisable()
	{
		CancelInvoke ("DestroyOutofScreen");

		CancelInvoke ("EnemyFire");

		CancelInvoke ("EnemyJump");

		childLauncher.SetActive (true);
		childLauncher.transform.localPosition = new Vector3 (0.45f, 0.05f, 0);
		childLauncher.transform.localEulerAngles = new Vector3 (0, 0, 48);

	}

	void EnemyFire()
	{
			// Range(0, 3) gives 0 to 2, so with one call every 0.3 s a throw starts about once in
			// three calls.
			int chanceToShoot = Random.Range (0, 3);
			if (canGrenade) {
				if (chanceToShoot == 1) {
					// The check has no lower bound, so it also passes when the enemy is anywhere
					// to the hero's left.
					if (this.transform.position.x - heroRef.transform.position.x < 7) {
						// Passes only while turned to 180 degrees, so no throw starts from
						// EnemyFire while fleeing at angle 0.
						if (Mathf.Round (this.transform.rotation.eulerAngles.y) == 180) {
							Timing.RunCoroutine (EnemyLaunchGrenade ().CancelWith (this.gameObject));
						}
					}
				}
			}
	}

	/// <summary>
	/// After delayTime sets the Animator "State" integer; any value other than the four constants
	/// changes nothing.
	/// </summary>
	IEnumerator<float> changeState (int state, float delayTime)
	{
		yield return Timing.WaitForSeconds(delayTime);

		switch (state) 
		{
		case STATE_RUN: thisAnimator.SetInteger("State", STATE_RUN); break;
		case STATE_IDLE: thisAnimator.SetInteger("State", STATE_IDLE); break;
		case STATE_ATTACK: thisAnimator.SetInteger("State", STATE_ATTACK); break;
		case STATE_STAND: thisAnimator.SetInteger("State", STATE_STAND); break;
		}

		yield return 0f;
	}

	void EnemyJump()
	{
		// Probes straight down from 0.5 units in -x, on all layers, with no distance limit.
		if (Physics.Raycast (this.transform.position + Vector3.left * 0.5f, -Vector3.up, out jumpHit)) {
			if (jumpHit.collider.gameObject.CompareTag ("Platform") && jumpHit.distance < 0.65f) {
				canJump = true;
			} else {
				canJump = false;
			}
		} else {
			canJump = false;
		}
	}

	IEnumerator<float> EnemyLaunchGrenade ()
	{
		canJump = false;
		canGrenade = false;
		// Stops Escape so it cannot change rotation or velocity during the throw.
		Timing.KillCoroutines ("EscapeCoroutines" + GetHashCode());
		
		Vector3 enemyVelocity = thisRigid.velocity;
		enemyVelocity.x = 0;
		thisRigid.velocity = enemyVelocity;
		this.transform.localEulerAngles = new Vector3(0, 180, 0);
		Timing.RunCoroutine (changeState(STATE_ATTACK,0).CancelWith(this.gameObject));

		// Spark and grenade appear 0.3 s in, the spark 0.5 left of and 0.2 above the body.
		yield return Timing.WaitForSeconds (0.3f);

		GrenadeSpark.Spawn (new Vector3 (this.transform.position.x - 0.5f, this.transform.position.y + 0.2f, this.transform.position.z), Quaternion.Euler (0, 0, 0));
		Grenade.Spawn (new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.Euler (0, 0, 0));


		Timing.RunCoroutine (changeState(STATE_STAND,0.5f).CancelWith(this.gameObject));

		// The stand pose starts at 0.8 s and idle at 1.3 s, when canGrenade opens again.
		yield return Timing.WaitForSeconds(1f);

		Timing.RunCoroutine (changeState(STATE_IDLE,0).CancelWith(this.gameObject));
		canGrenade = true;
		yield return 0f;
	}

	IEnumerator<float> Escape ()
	{
		while (true) 
		{
			Vector3 jumpVelocity = thisRigid.velocity;
			Vector3 enemyVelocity = thisRigid.velocity;
			// Within 6 units in x, an enemy turned to 180 with randomEscape 1 turns to 0 and
			// starts fleeing.
			if (this.transform.position.x - heroRef.transform.position.x < 6 && !standStill) {
				
				if (Mathf.Round (this.transform.rotation.eulerAngles.y) == 180 && randomEscape == 1) {

					this.transform.rotation = Quaternion.AngleAxis (0, Vector3.up);
					escape = true;
					yield return Timing.WaitForSeconds (0.2f);
				}
			}
			if (this.transform.position.x - heroRef.transform.position.x < 6 && !standStill && escape) {
				// All raycasts in this block hit only layer 9.
				int layerMask = 1 << 9;
				thisAnimator.SetInteger ("State", STATE_RUN);
				this.transform.rotation = Quaternion.AngleAxis (0, Vector3.right);

				// The same velocity copy is reused below when standStill zeroes x.
				enemyVelocity.x = 2.5f;

				thisRigid.velocity = enemyVelocity;

				RaycastHit downHit;
				if (Physics.Raycast (this.transform.position + Vector3.right * 0.5f, -Vector3.up, out downHit, Mathf.Infinity, layerMask)) {
					if (downHit.collider.gameObject.CompareTag ("Platform") && !standStill) {
						RaycastHit findPlatform;
						// Jumps a gap: if the ground 0.5 ahead is more than 1 unit down but a
						// platform lies within 1 unit below a point 2 ahead, it jumps. For
						// example, with ground 1.3 down and that platform found, velocity becomes
						// (2, 10).
						if (Physics.Raycast (this.transform.position + Vector3.right * 2, -Vector3.up, out findPlatform, 1f, layerMask)) {
							if (findPlatform.collider.gameObject.CompareTag ("Platform")) {
								if (downHit.distance > 1 && !standStill) {
									if (canJump) {
										jumpVelocity.y = 10;
										jumpVelocity.x = 2;

										thisRigid.velocity = jumpVelocity;
									}
								}
							}
						}
					}
				}

				RaycastHit frontHit;

				// A platform wall within 1.5 units ahead is checked from its hit point upward; a
				// platform above within 1.5 means it cannot be cleared, so the enemy turns back
				// and stands still, and otherwise it jumps.
				if (Physics.Raycast (this.transform.position, Vector3.right, out frontHit, Mathf.Infinity, layerMask)) {
					if (frontHit.collider.gameObject.CompareTag ("Platform") && frontHit.distance < 1.5f) {
						if (canJump && !standStill) {
							RaycastHit frontHit2;
							if (Physics.Raycast (this.transform.position + Vector3.right * frontHit.distance, Vector3.up, out frontHit2, Mathf.Infinity, layerMask) && frontHit2.collider.gameObject.CompareTag ("Platform") && frontHit2.distance < 1.5f) {
								this.transform.rotation = Quaternion.AngleAxis (180, Vector3.up);
								standStill = true;
							} else if (!standStill) {
								jumpVelocity.y = 10;
								jumpVelocity.x = 2;

								thisRigid.velocity = jumpVelocity;
							}
						}
					}
				}

			}
			// Runs every frame once set: pins the angle to 180, zeroes x speed and clears escape,
			// which also ends EnemyEscapeFire's throws.
			if (standStill) {
				thisAnimator.SetBool ("Walk", false);
				this.transform.rotation = Quaternion.AngleAxis (180, Vector3.up);
				enemyVelocity.x = 0;
				thisRigid.velocity = enemyVelocity;
				escape = false;
			}
			yield return 0f;
		}
	}


	IEnumerator<float> EnemyEscapeFire()
	{
		while(true)
		{
			// Range(0, 100) matching 1 gives about a one-in-hundred chance per frame while
			// fleeing.
			int chanceToShoot = Random.Range (0, 100);

			if (escape) {
				if (chanceToShoot == 1) {
					Timing.KillCoroutines ("EscapeCoroutines" + GetHashCode());
					this.transform.localEulerAngles = new Vector3 (0, 180, 0);
					// Turns first, then waits 0.2 s, then throws; the 1.5 s wait covers the 1.3 s
					// throw before Escape restarts.
					yield return Timing.WaitForSeconds (0.2f);
					Timing.RunCoroutine (EnemyLaunchGrenade ().CancelWith (this.gameObject));
					yield return Timing.WaitForSeconds (1.5f);
					Timing.RunCoroutine (Escape ().CancelWith (this.gameObject), "EscapeCoroutines" + GetHashCode());
					// Forces fleeing again, so the restarted Escape turns to 0 when in range.
					randomEscape = 1;
				}
			}
			yield return 0f;
		}
	}

	void EnemyStop()
	{
		// Sets the same 180 degree turn that Escape uses for standing still.
		this.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
	}

	void OnTriggerEnter(Collider other)
	{
		// Hero bullet tags scale HeroAttack by the number in the tag. With HeroAttack 0.5,
		// "BulletHero3.0" deals 1.5 and kills from full life. Other bullet tags deal 1, and
		// "BulletDash" deals none but still reaches EnemyHealth.
		if (other.tag.Contains ("Bullet")) {
			if (other.CompareTag ("BulletHero1.0")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= gameDataRef.HeroAttack;
				damageType = 2;
			} else if (other.CompareTag ("BulletHero1.5")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= gameDataRef.HeroAttack * 1.5f;
				damageType = 2;
			} else if (other.CompareTag ("BulletHero2.0")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= gameDataRef.HeroAttack * 2f;
				damageType = 2;
			} else if (other.CompareTag ("BulletHero2.5")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= gameDataRef.HeroAttack * 2.5f;
				damageType = 2;
			} else if (other.CompareTag ("BulletHero3.0")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= gameDataRef.HeroAttack * 3f;
				damageType = 2;
			} else if (other.CompareTag ("BulletFollow") || other.CompareTag ("BulletCommon")) {
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= 1;
				damageType = 2;
			} else if (other.CompareTag ("BulletDash")) {
				// Only slows time for a moment.
				Timing.RunCoroutine(PauseBlock());

			} else{
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				MasterAudio.PlaySound ("Enemy Hurt");
			
				enemyLife -= 1;
				damageType = 2;
			}
			EnemyHealth ();
		}
		if (other.CompareTag ("Hero")) {
			Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
			heroControlRef.HeroSlash();
			// Three damage is more than the starting 1.5, so one hero touch kills from full life.
			enemyLife -= 3;
			// A PunchStyle other than 1 or 2 keeps the previous damageType.
			if (heroRef.GetComponentInChildren<HeroHands> ().PunchStyle == 1) {
				damageType = 1;
			} else if (heroRef.GetComponentInChildren<HeroHands> ().PunchStyle == 2) {
				damageType = 3;
			}

			EnemyHealth ();
		}

	}

	void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag ("Meteor")) {
			Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
			// Fifty damage removes any life this enemy starts with.
			enemyLife -= 50;
			EnemyHealth();
		}
	}

	IEnumerator<float> SpriteFlash()
	{
		// Values above 1 make the sprite brighter than normal; two on/off pulses of 0.02 s each.
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		// Putting back the shared atlas material undoes the per-renderer copy that Unity makes
		// when .material is read.
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	IEnumerator<float> PauseBlock()
	{
		// Scales global time to 0.01 for a very short wait, then sets it back to 1.
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds(0.0005f);
		Time.timeScale = 1f;
		yield return 0f;
	}



	public void EnemyHealth()
	{
		// Life can fall well below zero, for example to -48.5 from a meteor; any value at or below
		// zero takes this path.
		if(enemyLife <= 0)
		{
			particleCustomRef.ExplodeGrenadierFX (damageType);
			thisRender.material = AtlasMaterial;

			// Drops three coins at z -0.5.
			for (int i = 1; i <= 3 ; i++) 
			{
				GoldCoin.Spawn(new Vector3(this.transform.position.x, this.transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			}

			MasterAudio.PlaySound ("Enemy Short Destroy");
			this.gameObject.Recycle();
		}
	}

	void DestroyOutofScreen ()
	{
		// Starts 2 s after enable and runs each second, recycling the enemy once it is more than
		// 10 units left of or below the camera.
		if (this.transform.position.x < cam.transform.position.x - 10 || this.transform.position.y < cam.transform.position.y - 10) {
			this.gameObject.Recycle ();
		}
	}

}
