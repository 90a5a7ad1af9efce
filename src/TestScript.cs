/*
 * Runs a boss enemy each time it is enabled: life resets to 10, the collider stays off for three
 * seconds, and BossExplode starts at once, shaking, flashing and dropping the boss before
 * recycling it 3.5 s later. Bullet triggers meanwhile subtract damage by tag and call EnemyHealth,
 * which at 3 or below adds smoke, pink flashing and gravity, and at 0.2 or below runs the same
 * death effects early. Effects run as Timing coroutines tied to this object with CancelWith and as
 * repeating Invokes cancelled by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class TestScript : MonoBehaviour {

	//Get Scrips
	public GameObject bossHealthBar;
	BossHealth bossHealthScript;

	//HealthBarCheck
	bool canUpdateHealthBar;

	//Reference Getting
	GameObject cam;

	//UI
	GameData gameDataRef;

	//Physics
	Rigidbody thisRigid;
	BoxCollider thisColider;
	GameObject heroRef;
	HeroControl heroControlRef;

	//Custom FX
	ParticleCustom particleCustomRef;
	GameObject gameManagerRef;

	//SpriteRenderer
	SpriteRenderer thisRender;
	public Material AtlasMaterial;

	//Get Prefabs
	public GameObject GoldCoin;
	public GameObject SmokeFX;
	public GameObject ExplosionFlash;
	/// <summary>
	/// The smoke particle child; set only when OnEnable finds no children, otherwise it keeps the
	/// reference from the object's previous enable.
	/// </summary>
	GameObject SmokeFXChild;
	bool canAttack;
	public GameObject ExplosionBurst;

	//Get Childs
	public GameObject bossSideUpRef;
	public GameObject bossSideDownRef;
	public GameObject bossSideOutRef;
	public GameObject bossParent;

	//DOTWEEN
	private Sequence enemyCeeFireSequence;

	//SpawnedFxReferences
	public GameObject GreenCharge;
	public GameObject WallFire;
	public GameObject SlashParticle;

	//Boss lifes
	public float fullLife;
	/// <summary>
	/// Current hit points; OnEnable resets it and fullLife to 10, and hits lower it by the amounts
	/// chosen in OnTriggerEnter.
	/// </summary>
	public float enemyLife;


	void Awake()
	{
		//Boss HUD
		bossHealthBar = GameObject.Find("Boss Health");

		//Reference Getting
		gameManagerRef = GameObject.Find("GameManager");
		cam = GameObject.Find("Main Camera");
		heroRef = GameObject.Find ("Hero");
		gameDataRef = gameManagerRef.GetComponent<GameData> ();

		//SpriteRenderer 
		thisRender = GetComponent<SpriteRenderer>();

		//Physic
		thisRigid = GetComponent<Rigidbody>();
		thisColider = GetComponent<BoxCollider> ();
		particleCustomRef = GetComponent<ParticleCustom> ();
	}

	private void OnEnable()
	{
		canAttack = true;

		canUpdateHealthBar = false;

		//colider off
		thisColider.enabled = false;
		// A pooled boss may come back falling and on layer 0 from its last life; 13 is the foes'
		// layer, as in EnemyDrone.
		thisRigid.useGravity = false;
		gameObject.layer = 13;


		//Instantiate of child if has no child
		if (transform.childCount == 0)
		{
			// Only a boss with no children gets a new smoke child, so it never gains a second one;
			// GetChild(0) is then that smoke object.
			GameObject smokeRef = SmokeFX.Spawn(new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(Vector3.zero));

			//set child from parent
			smokeRef.transform.SetParent (gameObject.transform);

			SmokeFXChild = gameObject.transform.GetChild (0).gameObject;
			SmokeFXChild.gameObject.GetComponent<ParticleSystem> ().enableEmission = false;
			SmokeFXChild.GetComponent<ParticleSystem> ().startLifetime = 1;
		}

		//Enemy Life setting
		enemyLife = 10;
		fullLife = enemyLife;

		Invoke("ActivateCollider", 3.0f);

		Timing.RunCoroutine(BossExplode().CancelWith(gameObject));
	}

	void ActivateCollider()
	{
		thisColider.enabled = true;
	}

	void StartUpdateHealthBar()
	{
		canUpdateHealthBar = true;
	}


	void GetParts()
	{
		//Get parts
		bossParent = gameObject.transform.parent.gameObject;
		bossSideUpRef = transform.parent.GetChild (1).gameObject;
		bossSideDownRef = transform.parent.GetChild (2).gameObject;
		bossSideOutRef = transform.parent.GetChild (3).gameObject;
	}

	void OnDisable()
	{
		CancelInvoke ("EnemyFire");

		CancelInvoke("SpriteFlashRed");
	}

	void OnTriggerEnter(Collider other)
	{
		// Only tags containing "Bullet" count: BulletHero1.0 to 3.0 take HeroAttack times that
		// factor (HeroAttack 2 with BulletHero2.5 takes 5), BulletDash takes nothing, and every
		// other Bullet tag takes 1.
		if (other.tag.Contains ("Bullet")) {
			

			if (other.CompareTag ("BulletHero1.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack;

			} else if (other.CompareTag ("BulletHero1.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 1.5f; 
			} else if (other.CompareTag ("BulletHero2.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2;

			} else if (other.CompareTag ("BulletHero2.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 2.5f; 

			} else if (other.CompareTag (("BulletHero3.0"))) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife -= gameDataRef.HeroAttack * 3; 
			} else
				if (other.CompareTag ("BulletFollow") || other.CompareTag ("BulletCommon")) {
					Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
					DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
					enemyLife--;

		} else if (other.CompareTag ("BulletDash")) {
			// A dash hit deals no damage and gives no flash, only a brief hit-stop.
			Timing.RunCoroutine (PauseBlock ());
		}else {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				DarkTonic.MasterAudio.MasterAudio.PlaySound ("Enemy Hurt");
				enemyLife--;
			}

			EnemyHealth ();
		}
	}

	void OnCollisionEnter(Collision other)
	{
	}

	IEnumerator<float> SpriteFlash()
	{
		// Colour components above 1 overbright the sprite for a white flash; three 0.02 s steps
		// give flash, normal, flash.
		thisRender.material.color = new Color (10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);

		thisRender.material.color = new Color (1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);

		thisRender.material.color = new Color (10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);

		thisRender.material.color = new Color (1, 1, 1, 1);
		// Reading or setting thisRender.material gives the renderer its own material copy;
		// assigning AtlasMaterial hands it back the shared atlas material.
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	void SpriteFlashRed()
	{
		Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
	}

	IEnumerator<float> SpriteFlashRedCo()
	{
		// A random 0.1 to 0.5 s delay staggers the pink blinks that EnemyLowHealth starts every
		// 0.2 s with InvokeRepeating.
		yield return Timing.WaitForSeconds (Random.Range(0.1f, 0.5f));

		thisRender.material.color = new Color (1, 0.7f, 0.7f, 1);
		yield return Timing.WaitForSeconds(0.02f);

		thisRender.material.color = new Color (1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);

		thisRender.material = AtlasMaterial;
		yield return 0f;
	}


	IEnumerator<float>PauseBlock()
	{
		// Time slows to 1% for the wait and is then restored, a short freeze on a dash hit.
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds(0.0005f);

		Time.timeScale = 1f;

		yield return 0f;
	}

	public void EnemyHealth()
	{
		// Low-health effects come first; a hit taking life from 4 to 0 skips them, since they need
		// life above 0, and goes straight to death.
		EnemyLowHealth ();

		// The death threshold is 0.2, not 0: at life 0.5 the boss only counts as low health, and
		// at 0.2 or below it dies.
		if (enemyLife <= 0.2f) {
			// Kill(false) stops the lunge tween from EnemyCeeFire where it is, without jumping to
			// its end.
			enemyCeeFireSequence.Kill (false);

			//turns off smoke fx
			SmokeFXChild.GetComponent<ParticleSystem> ().startLifetime = 0;
			// Lifetime 0 and SmokeTrailStop end the trail, and the unparenting below keeps the
			// smoke at the scene root instead of under the recycled boss.
			SmokeFXChild.GetComponent<SmokeTrail> ().SmokeTrailStop ();

			////unparent smoke
			SmokeFXChild.transform.parent = null;

			//call explosion flash
			thisRender.material = AtlasMaterial;
			GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(Vector3.zero));
			ExplosionFlashRef.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

			//GoldCoins
			for (int i = 1; i <= 3; i++)
			{
				GoldCoin.Spawn (new Vector3 (transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (Vector3.zero));
			}
				
			DestroyThis ();
			DarkTonic.MasterAudio.MasterAudio.PlaySound ("Short Explosion");
			DarkTonic.MasterAudio.MasterAudio.StopAllOfSound ("Smoking");
		}
	}

	void EnemyFire()
	{
		int enemyAttack;
		// Integer Random.Range excludes the top value, so this picks 0, 1 or 2 and attacks only on
		// 1: a one-in-three chance per call.
		enemyAttack = Random.Range (0, 3);

		//EnemyCeeFire
		if (canAttack && enemyAttack == 1)
		{
			Timing.RunCoroutine(EnemyCeeFire().CancelWith(gameObject));
		}
			
	}
		

	IEnumerator<float> EnemyCeeFire()
	{
		// canAttack stays false for the 0.6 s charge plus the 2.4 s wait, so no second attack
		// starts for 3 s.
		canAttack = false;
		GameObject greenChargeRef = GreenCharge.Spawn( new Vector3 (gameObject.transform.position.x - 0.6f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(Vector3.zero));
		greenChargeRef.transform.SetParent (gameObject.transform);
		yield return Timing.WaitForSeconds (0.6f);

		WallFire.Spawn(new Vector3 (gameObject.transform.position.x - 1, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(Vector3.zero));

		enemyCeeFireSequence = DOTween.Sequence();

		// The boss lunges to local x 2 in 0.2 s and returns to 0 in 0.5 s; EnemyHealth kills this
		// sequence if the boss dies mid-lunge.
		enemyCeeFireSequence.Append (transform.DOLocalMoveX (2, 0.2f, false).SetEase (Ease.OutExpo)).Append (transform.DOLocalMoveX (0, 0.5f, false).SetEase (Ease.Linear));

		yield return Timing.WaitForSeconds (2.4f);
		canAttack = true;
	}

	void EnemyLowHealth()
	{
		if (enemyLife <= 3 && enemyLife > 0) 
		{
			gameObject.layer = 0;

			InvokeRepeating ("SpriteFlashRed", 0, 0.2f);

			SmokeFXChild.gameObject.GetComponent<ParticleSystem> ().enableEmission = true;

			//sound
			DarkTonic.MasterAudio.MasterAudio.PlaySound ("Smoking");
			thisRigid.useGravity = true;
		}
	}

	IEnumerator<float> BossExplode()
	{
		//cancel attack routine
		CancelInvoke("EnemyFire");

		//Signal of death
		InvokeRepeating ("DyingFlash", 0, 0.2f);
		// Death signals repeat until DestroyThis cancels them: a flash every 0.2 s and an
		// explosion flash every 0.35 s.
		InvokeRepeating ("SpawnExplosionFlash", 0, 0.35f);

		GameObject ExplosionBurstRef = ExplosionBurst.Spawn (new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(Vector3.zero));
		// Parented so the burst moves with the shake and fall; it is unparented before the boss is
		// recycled.
		ExplosionBurstRef.transform.SetParent (gameObject.transform);

		//Shake Boss
		transform.DOShakePosition(2, new Vector3(0 ,0.1f, 0), 30, 50, false, false);

		yield return Timing.WaitForSeconds (1.5f);
		Sequence enemyFallSequence = DOTween.Sequence ();
		// Over 2 s the boss moves 3 left and 5 down and turns to 45 degrees on z; the last SetEase
		// applies to the whole sequence.
		enemyFallSequence.Append (transform.DOMove (new Vector3 (transform.position.x - 3, transform.position.y - 5, transform.position.z), 2f).SetEase (Ease.InQuint)).Join (transform.DORotate (new Vector3 (0, 0, 45), 2f)).SetEase (Ease.InQuint);

		yield return Timing.WaitForSeconds(2f);

		//turns off smoke fx
		SmokeFXChild.GetComponent<ParticleSystem> ().startLifetime = 0;
		SmokeFXChild.GetComponent<SmokeTrail> ().SmokeTrailStop ();

		//unparent
		SmokeFXChild.transform.parent = null;
		ExplosionBurstRef.transform.parent = null;
		thisRender.material = AtlasMaterial;
		GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(Vector3.zero));
		ExplosionFlashRef.transform.localScale = new Vector3 (0.4f,0.4f,0.4f);
		

		//Gold coin drop
		for (int i = 1; i <= 3; i++)
		{

			GoldCoin.Spawn (new Vector3 (transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (Vector3.zero));
		}

		DestroyThis ();
		DarkTonic.MasterAudio.MasterAudio.PlaySound ("Short Explosion");
		DarkTonic.MasterAudio.MasterAudio.StopAllOfSound ("Smoking");
	}

	void DestroyThis()
	{
		CancelInvoke("DyingFlash");
		CancelInvoke ("SpawnExplosionFlash");

		// The repeating death effects are cancelled first, since OnEnable does not cancel them on
		// a reused object.
		gameObject.Recycle();
	}

	void DyingFlash()
	{
		Timing.RunCoroutine(DyingFlashCo().CancelWith(gameObject));
	}

	IEnumerator<float> DyingFlashCo()
	{
		// Integer Random.Range(1, 3) returns 1 or 2, so each flash is white or pink with equal
		// chance.
		if (Random.Range (1, 3) == 1) {
			thisRender.material.color = new Color (10, 10, 10, 10);
			yield return Timing.WaitForSeconds (0.05f);

			thisRender.material.color = new Color (1, 1, 1, 1);
		} else {
			thisRender.material.color = new Color (1, 0.7f, 0.7f, 1);
			yield return Timing.WaitForSeconds (0.05f);

			thisRender.material.color = new Color (1, 1, 1, 1);
		}
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	void SpawnExplosionFlash()
	{
		GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(gameObject.transform.position.x + Random.Range(-1f, 1f), gameObject.transform.position.y + Random.Range(-1f, 1f), gameObject.transform.position.z - 0.2f), Quaternion.Euler(Vector3.zero));
		// The x and y scales vary independently between 0.06 and 0.10, so the flashes come out
		// slightly uneven.
		ExplosionFlashRef.transform.localScale = new Vector3 (0.08f + Random.Range(-0.02f, 0.02f), 0.08f + Random.Range(-0.02f, 0.02f), 1);
	}
}
