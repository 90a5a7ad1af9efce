/*
 * Flying enemy driven by InvokeRepeating timers. Flying raycasts against layer 9 every 0.3 seconds
 * and sets one of the movement flags, which FixedUpdate turns into velocity. EnemyTilt and
 * EnemyFire add random rolls and shots. Hits from bullets, the hero, collisions and meteors lower
 * enemyLife, and every hit ends in EnemyHealth. At 0.5 or less (but above 0) the drone stops
 * flying and falls smoking with gravity and random jerks. At 0 or less it explodes, drops three
 * coins and recycles. OnEnable resets all of this for each reuse.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

using MovementEffects;
using System.Collections;
using System.Collections.Generic;

public class EnemyDrone : MonoBehaviour {
GameObject cam;

	GameData gameDataRef;
	Rigidbody thisRigid;

	HeroControl heroControlRef;
	ParticleCustom particleCustomRef;

	GameObject gameManagerRef;
	GameObject heroRef;

	public Material AtlasMaterial;
	
	/// <summary>
	/// Set when an obstacle is close ahead. It blocks the level-off and descend branches on the
	/// next Flying call, so the climb continues.
	/// </summary>
	bool hitRight;
	public bool canFly;
	/// <summary>
	/// Rolled only while canTilt is true, so it stays at its last value while the drone is tilted.
	/// </summary>
	int tiltChance;
	public bool canTilt;
	public bool canTiltUp;

	float tiltDegree;
	public int pull = 3000;

	SpriteRenderer thisRender;
	public GameObject Fire1;
	public GameObject FireSpark;
	public GameObject GoldCoin;
	public GameObject DroneCollider;
	public GameObject SmokeFX;
	public GameObject ExplosionFlash;

	/// <summary>
	/// First child of the drone. It emits only after EnemyFall turns emission on.
	/// </summary>
	GameObject SmokeFXChild;

	/// <summary>
	/// Makes the death sequence run once, even if several hits land in the same frame.
	/// </summary>
	bool canKill;
	public float TotalRotation;
	float TotalRotationUp;

	public GameObject SlashParticle;

	
	/// <summary>
	/// Explosion style passed to ExplodeDroneFX: 2 for projectiles and collisions, 1 or 3 from the
	/// hero's punch style.
	/// </summary>
	int damageType;

	/// <summary>
	/// Offset added to hero speed during level flight, from -2 to 2, so drones drift ahead of or
	/// behind the hero.
	/// </summary>
	float forwardSpeed;
	bool thisRigidFlyFwd;
	bool thisRigidFlyUp;
	bool thisRigidFlyDown;
	bool thisRigidFall;
	bool thisRigidJerk;

	bool followHero;
	/// <summary>
	/// Limits the random upward kicks during a fall to 8 per activation.
	/// </summary>
	int shakeCount;

	
	public float enemyLife;

	Vector3 enemyRotation;
	Vector3 y;
	
	
	void Awake()
	{
		gameManagerRef = GameObject.Find("GameManager");
		cam = GameObject.Find("Main Camera");
		heroRef = GameObject.Find("Hero");
		
		gameDataRef = gameManagerRef.GetComponent<GameData>();
		
		thisRender = GetComponent<SpriteRenderer>();
		thisRigid = GetComponent<Rigidbody>();
		heroControlRef = heroRef.GetComponent<HeroControl>();
		particleCustomRef = GetComponent<ParticleCustom>();
	}
	
	void OnEnable()
	{
		// Restores layer 13, because EnemyFall moves a falling drone to layer 0.
		gameObject.layer = 13;

		tiltDegree = 0;
		canTilt = true;
		canTiltUp = false;
		TotalRotationUp = 0;

		thisRigid.useGravity = false;
		thisRigid.angularVelocity = Vector3.zero;

		followHero = false;
		thisRigidJerk = false;
		thisRigidFlyDown = true;

		canFly = true;
		
		TotalRotation = 0;
		transform.eulerAngles = new Vector3(0, 180, 0);
		shakeCount = 8;
		canKill = true;

		// Death detaches the smoke child, so a reused drone has no child here and gets a fresh
		// smoke object.
		if (transform.childCount == 0)
		{
			GameObject smoke = SmokeFX.Spawn(new Vector3(gameObject.transform.position.x,
		                                           	   gameObject.transform.position.y, 
		                                           	   gameObject.transform.position.z), Quaternion.Euler(0f, 0f, 0f));
			smoke.transform.SetParent(gameObject.transform);
			SmokeFXChild = gameObject.transform.GetChild(0).gameObject;
			// Smoke stays off while flying and is switched on by EnemyFall.
			SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
			SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1;
		}
		
		Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<BoxCollider>());
		// 2.7 means a 3-point hero hit or collision kills a fresh drone outright.
		enemyLife = 2.7f;
		InvokeRepeating("EnemyFire", 0, 0.3f);
		InvokeRepeating("DestroyOutofScreen", 2, 2);
		InvokeRepeating("Flying", 0, 0.3f);
		InvokeRepeating("EnemyTilt", 0, 0.5f);
		
		
	}
	
	void OnDisable()
	{
		CancelInvoke("EnemyFire");
		CancelInvoke("DestroyOutofScreen");
		CancelInvoke("Flying");
		CancelInvoke("EnemyTilt");
		// SpriteFlashRed is started only by EnemyFall, but it must be cancelled here too so it
		// does not carry over into the next activation.
		CancelInvoke("SpriteFlashRed");
	}
	
	
	void FixedUpdate()
	{
		if (thisRigidFlyFwd)
		{
			Vector3 newVelocity = thisRigid.velocity;
			// Matching the hero's speed keeps the drone level with the runner. For example,
			// HeroSpeed 8 and forwardSpeed -1.5 give 6.5, so the drone slowly drops back.
			newVelocity.x = gameDataRef.HeroSpeed + forwardSpeed;
			newVelocity.y = 0;
			thisRigid.velocity = newVelocity;
		}
		if (thisRigidFlyUp)
		{
			Vector3 newVelocity = thisRigid.velocity;
			newVelocity.y = 3;
			newVelocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = newVelocity;
		}
		if (thisRigidFlyDown)
		{
			Vector3 newVelocity = thisRigid.velocity;
			newVelocity.y = -3;
			newVelocity.x = gameDataRef.HeroSpeed;
			thisRigid.velocity = newVelocity;
		}
		
		if (thisRigidFall)
		{
		}
		
		if (followHero)
		{
			// Pins the drone 0.2 units in front of the hero along z.
			thisRigid.position = heroRef.GetComponent<Rigidbody>().position - Vector3.forward * 0.2f;
		}
		
		
		if (thisRigidJerk)
		{
			// The int range 1..7 makes a kick happen in about one physics step in seven, and only
			// below height 10.
			if (Random.Range(1, 8) == 2)
			{
				if (transform.position.y < 10)
				{
					if (shakeCount > 0)
					{
						shakeCount--;
						
						int side;
						
						// Range(1, 3) returns 1 or 2, so each side is equally likely.
						if (Random.Range(1, 3) == 1)
						{side = -1;}
						else
						{side = 1;}
						
						thisRigid.AddForce(Random.Range(1000, 3000) * side, 
						                   Random.Range(8000, 15000), 0);
					}
					
				}
			}
		}
	}
	
	void EnemyTilt()
	{
		if (canTilt)
		{
			// A result of 2 out of 1..14 gives roughly a 1 in 14 chance per call, which runs every
			// 0.5 seconds.
			tiltChance = Random.Range(1, 15);

			// A level drone picks a fresh angle of 10..39 degrees. An already tilted one reuses
			// TotalRotationUp.
			if (transform.rotation.eulerAngles.z < 1)
			{			
				tiltDegree = Random.Range(10, 40);
			}
			if (transform.rotation.eulerAngles.z > 1)
			{			
				tiltDegree = TotalRotationUp;
			}
		}

		if (Mathf.Abs(TotalRotation) < Mathf.Abs(tiltDegree))
		{
		
			if (transform.position.y < 13 && tiltChance == 2)
			{

				// Rotates to z = 360 - tiltDegree. A 25 degree tilt gives 335, the same as -25.
				thisRigid.DORotate(new Vector3(0, 180, 360 - tiltDegree), 0.2f);
				
				canTilt = false;
			}
		}


		if (canTilt == false) 
		{
			// 1 in 29 per call, so a tilt usually lasts several seconds before it is undone.
			int restoreChance = Random.Range(1, 30);
			if (restoreChance == 1)
			{
				thisRigid.DORotate(new Vector3(0, 180, 0), 0.2f);
				
				canTilt = true;
			}
		}
		

	}
	void Flying()
	
	{
			if (canFly)
			{

				// Raycasts hit only layer 9.
				int mask = 1 << 9;
				
				
				RaycastHit hit1, hit2, hit3;
				
				// The downward ray levels the drone off once the ground is within a random 1..3
				// units, unless it is climbing past an obstacle.
				if (Physics.Raycast(transform.position, -Vector3.up, 
				                    out hit3, Mathf.Infinity, mask) && 
				    hit3.distance < Random.Range(1f, 3f) && !hitRight && hit3.collider)
				{	
					thisRigidFlyUp = false;
					thisRigidFlyDown = false;
					forwardSpeed = Random.Range(-2f, 2f);
					thisRigidFlyFwd = true;
					
					
				}
				
				else if (Physics.Raycast(transform.position - Vector3.up * 2, 
				                         Vector3.right, out hit2, Mathf.Infinity, mask) && 
				         hit2.distance >= 0)
					
				{
				}
				else if (!hitRight && hit3.distance > 2)
				{
					thisRigidFlyFwd = false;
					thisRigidFlyUp = false;
					thisRigidFlyDown = true;					
				}
					
							
				
				// An obstacle within 1..3 units ahead, measured 1 unit below, starts a climb. It
				// needs ground below, because hit3.collider must be set.
				if (Physics.Raycast(transform.position - Vector3.up, 
				                    Vector3.right, out hit1, Mathf.Infinity, mask) && 
				    hit1.distance < Random.Range(1f, 3f) && hit3.collider)
				{
					thisRigidFlyFwd = false;
					thisRigidFlyDown = false;
					thisRigidFlyUp = true;
					
					hitRight = true;
				}
				else
				{
					hitRight = false;			
				}
			}
	}


	void OnTriggerEnter(Collider other)
	{
		// Hero bullet tags carry their multiplier in the name. With HeroAttack 1, a BulletHero2.5
		// hit takes 2.7 down to 0.2, which starts a fall but does not kill.
		if (other.tag.Contains("Bullet"))
		{
			if (other.CompareTag("BulletHero1.0"))
			{		
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack;
				
				damageType = 2;
			}
			else if (other.CompareTag("BulletHero1.5"))
			{		
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));

				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 1.5f;

				damageType = 2;
			}
			else if (other.CompareTag("BulletHero2.0"))
			{		
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2f;
				
				damageType = 2;
			}
			else if (other.CompareTag("BulletHero2.5"))
			{		
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2.5f;
				
				damageType = 2;
			}	
			else if (other.CompareTag("BulletHero3.0"))
			{		
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 3f;
				
				damageType = 2;
			}	
			
			else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
			{
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= 1;
				damageType = 2;
				
			}
			else if (other.CompareTag("BulletDash"))
			{
				// A dash does no damage. It only triggers the brief slowdown, although EnemyHealth
				// still runs below.
				Timing.RunCoroutine(PauseBlock());
			}
			else
			{
				Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
				
				MasterAudio.PlaySound("Enemy Hurt");
				enemyLife -= 1;
				damageType = 2;
				
			}		
			
			EnemyHealth();
		}
		
		if (other.CompareTag("Hero"))
		{
			Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
			heroControlRef.HeroSlash();
			enemyLife -= 3;
			
			// Any other punch style leaves damageType at its previous value.
			if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 1)
			{
				damageType = 1;
			}
			else if(heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 2)
			{
				damageType = 3;
			}
			
			EnemyHealth();
		}
	}
	
	
	void OnCollisionEnter(Collision other)
	{
		// Only a falling drone reacts to ordinary collisions. It throws three debris objects and
		// takes 3 damage.
		if (!canFly && other.gameObject != null)
		{
			
			Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));

			DroneCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			DroneCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			DroneCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			
			enemyLife -= 3;
			EnemyHealth();
			damageType = 2;
		}

		
		if (other.collider.CompareTag("Meteor"))
		{
			
			Timing.RunCoroutine(SpriteFlash().CancelWith(this.gameObject));
			
			enemyLife -= 50;
			EnemyHealth();

		}
	}
	
	IEnumerator<float> SpriteFlash()
	{
		// Colour channels above 1 brighten the sprite well past its normal tint, which makes it
		// flash.
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		
		// Reading Renderer.material gives an instanced copy. Assigning AtlasMaterial puts the
		// drone back on the shared atlas material.
		thisRender.material = AtlasMaterial;
		
		yield return 0f;
		
	}
	
	void SpriteFlashRed()
	{
		Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(this.gameObject));

	}
	IEnumerator<float> SpriteFlashRedCo()
	{
		
		// The random delay staggers the red blinks that InvokeRepeating requests every 0.2
		// seconds.
		yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
		
		thisRender.material.color = new Color(1, 0.7f,0.7f, 1);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);
		
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}
	
	/// <summary>
	/// This coroutine is not cancelled with the drone, so time scale is reset to 1 even if the
	/// drone is recycled in the meantime.
	/// </summary>
	IEnumerator<float> PauseBlock()
	{
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds(0.0005f); 
		Time.timeScale = 1;
		yield return 0f;
	}
	
	public void EnemyHealth()
	{
		// The fall check runs first. A hit that leaves 0..0.5 life starts a fall, while one that
		// goes straight to 0 or below skips it and explodes.
		EnemyFall();
		
		if(enemyLife <= 0)
		{
			if(canKill)
			{
				canKill = false;
				
				// The smoke is stopped and detached before Recycle, so the trail stays in the
				// world instead of going with the drone.
				SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0;
				SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
				
				transform.DetachChildren();
				particleCustomRef.ExplodeDroneFX(damageType);
				
				thisRender.material = AtlasMaterial;
				
				GameObject colorFlash =	ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
				colorFlash.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				
				
				for (int i = 1; i <= 3; i ++)
				{GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), 
				                Quaternion.Euler(0, 0, 0));}
				
				gameObject.Recycle();
				MasterAudio.PlaySound("Short Explosion");
				MasterAudio.StopAllOfSound("Smoking");
				
				
			}
		}
		
	}
	
	void EnemyFall()
	{
		// Only the band just above zero counts as falling. At zero or below, EnemyHealth handles
		// the explosion.
		if (enemyLife <= 0.5f)
		{
			if(enemyLife > 0)
			{
				gameObject.layer = 0;
				
				InvokeRepeating("SpriteFlashRed", 0, 0.2f);
				canFly = false;
				
				CancelInvoke("EnemyTilt");
				CancelInvoke("Flying");
				
				SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
				
				MasterAudio.PlaySound("Smoking");
				
				thisRigid.useGravity = true;
				thisRigidFlyFwd = false;
				thisRigidFlyDown = false;
				thisRigidFlyUp = false;
				
				thisRigidFall = true;
				
				// Spins the body to a random roll of -100..99 degrees as it starts to fall.
				transform.DOLocalRotate(new Vector3(0, 180, 360 - Random.Range(-100, 100)), 
				                        0.2f);
				
				thisRigidJerk = true;
				
			}
		}
		
	}
	
	
	void EnemyFire()
	{
		
		// 0..19 with a match on 1 gives a 1 in 20 chance per 0.3 second call, and only below
		// height 10.
		int fireChance = Random.Range(0, 20);
		
		if (fireChance == 1)
		{
			if(transform.position.y < 10)
			{
				
				// The shot starts 0.85 units toward negative x and matches the drone's current
				// roll.
				Fire1.Spawn(new Vector3(transform.position.x - 0.85f, 
				                        transform.position.y - 0.08f, 
				                        transform.position.z), Quaternion.Euler(0f, 180, transform.rotation.eulerAngles.z));
				
				FireSpark.Spawn(new Vector3(transform.position.x - 0.6f, 
				                                             transform.position.y - 0.08f, 
				                                             transform.position.z), 
				                                 Quaternion.Euler(0f, 0f, Random.Range(0, 90)));
			}
		}
		
	}
	
	void DestroyOutofScreen()
	{
		// Recycles the drone once it is more than 10 units behind or below the camera. Its first
		// child, the smoke object, is recycled with it.
		if (base.transform.position.x < cam.transform.position.x - 10 || base.transform.position.y < cam.transform.position.y - 10)
		{
			if(gameObject.transform.childCount > 0)
			{
				gameObject.transform.GetChild(0).Recycle();
				gameObject.Recycle();
			}
		}
	}
}
