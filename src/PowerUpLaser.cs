/*
 * Drives a pickup helper that falls until the hero touches it, then trails the hero at a random
 * offset and speed and now and then fires a fan of five shots. OnEnable restores the pickup state,
 * and OnTriggerEnter either activates it or deducts life per hit. Activated starts the follow
 * tween that Update retargets each frame and a 0.2 s EnemyFire loop that can start the tagged
 * SpecialFire volley. When life runs out, EnemyHealth stops that volley and EnemyExplosion tints,
 * explodes and recycles the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;

public class PowerUpLaser : MonoBehaviour {
	GameObject heroRef;
	HeroControl heroControlRef;
	ParticleCustom particleCustomRef;
	Tweener tweener;
	SpriteRenderer thisRender;
	public Material AtlasMaterial;

	//Bullets for target
	public GameObject Fire1;
	public GameObject Explosion;
	public GameObject BlueChargeSpark;
	public GameObject ExplosionFlash;
	bool canFire;
	bool isActivated;
	bool isVulnerable;

	//Assist Movement
	Rigidbody thisRigid;
	Animator thisAnimator;
	public Sprite IdleAssistLaser;
	Vector3 randomActivatedPos;

	int followSpeedType;
	float followSpeedFloat;

	public float assistLife;

	void Awake(){
		heroRef = GameObject.Find ("Hero");
		heroControlRef = heroRef.GetComponent<HeroControl> ();
		thisRigid = GetComponent<Rigidbody> ();
		thisRender = GetComponent<SpriteRenderer> ();
		thisAnimator = GetComponent<Animator> ();
		particleCustomRef = GetComponent<ParticleCustom> ();
	}

	/// <summary>
	/// Also clears the red renderer tint EnemyExplosion leaves, so a reused helper starts white,
	/// falling and animated.
	/// </summary>
	void OnEnable(){
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), GetComponent<BoxCollider> (), false);
		isActivated = false;
		thisRigid.useGravity = true;
		thisAnimator.enabled = true;
		isVulnerable = true;
		gameObject.layer = 17;
		thisRender.color = new Color(1f, 1f, 1f, 1f);
	}

	void Activated(){
		// Layer 18 and the ignored hero collision prevent a second activation; gravity and
		// animator go off so only the tween moves it.
		gameObject.layer = 18;
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), GetComponent<BoxCollider> (), true);
		MasterAudio.PlaySound("Assist Activated");
		isActivated = true;

		thisRigid.useGravity = false;
		thisAnimator.enabled = false;
		thisRender.sprite = IdleAssistLaser;

		Timing.RunCoroutine(Appear().CancelWith(gameObject));

		assistLife = 2;
		randomActivatedPos = heroControlRef.AssistCheck ();

		// Range(1, 4) yields 1 to 3, so one speed tier always applies; SetSpeedBased reads the
		// float as units per second.
		followSpeedType = UnityEngine.Random.Range (1, 4);
		if (followSpeedType == 1) {
			followSpeedFloat = UnityEngine.Random.Range (5f, 9f);
		}

		if (followSpeedType == 2) {
			followSpeedFloat = UnityEngine.Random.Range (10f, 20f);
		}

		if (followSpeedType == 3) {
			followSpeedFloat = UnityEngine.Random.Range (30f, 45f);
		}

		InvokeRepeating ("EnemyFire", 0, 0.2f);
		canFire = true;
		// AutoKill is off so Update can keep restarting this tweener after it completes.
		tweener = transform.DOMove (heroRef.transform.position + Vector3.up * 2 + Vector3.right * 3, followSpeedFloat).SetSpeedBased().SetAutoKill (false);
	}

	void Update(){
		if (isActivated) {
			tweener.ChangeEndValue(heroRef.transform.position + randomActivatedPos, true).Restart();
		}
	}

	void OnDisable(){
		CancelInvoke ("EnemyFire");
	}

	IEnumerator<float> Appear(){
		thisRender.material.color = new Color(2f, 2f, 2f, 2f);
		// Reading material gives this renderer its own copy, so the over-bright fade touches only
		// this helper until the shared AtlasMaterial returns after 2 s.
		thisRender.material.DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds(2f);
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	void EnemyFire(){

		int random = UnityEngine.Random.Range(0, 10);

		//Assist shoots specal weapon 1/10
		if (random == 2 && canFire == true) {

			List<GameObject> objectsToCheck = new List<GameObject>();

			GameObject[] all = GameObject.FindGameObjectsWithTag("Enemy");

            // Any Enemy-tagged object, on screen or not, allows the volley, which takes no target.
            if(all.Length > 0) {
					Timing.RunCoroutine(SpecialFire().CancelWith(gameObject), "SpecialFire" + GetHashCode());
            }
		}
	}

	/// <summary>
	/// Spawns shots at 0, 35, 15, 345 and 330 degrees about z, a fan from -30 to +35, 0.05 s apart
	/// after a 0.5 s charge; canFire returns 1.75 s after the start.
	/// </summary>
	IEnumerator<float> SpecialFire(){
		canFire = false;
		MasterAudio.PlaySound ("Charge");
		GameObject BlueChargeSparkRef = BlueChargeSpark.Spawn (new Vector3 (transform.position.x + 0.4f, transform.position.y, 0), Quaternion.Euler (0, 0, 0));
		BlueChargeSparkRef.transform.SetParent (gameObject.transform);
		yield return Timing.WaitForSeconds (0.5f);
		Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 0));
		yield return Timing.WaitForSeconds (0.05f);
		Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 35));
		yield return Timing.WaitForSeconds (0.05f);
		Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 15));
		yield return Timing.WaitForSeconds (0.05f);
		Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 345));
		yield return Timing.WaitForSeconds (0.05f);
		Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 330));
		yield return Timing.WaitForSeconds (0.05f);
		yield return Timing.WaitForSeconds (1f);
		canFire = true;
		yield return 0f;
	}

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Hero") && isActivated == false) {
			Activated ();
		}

		// Bullets cost 1 life, the enemy missile 3 and a meteor 10; from the 2 set on activation,
		// two bullets or one heavier hit destroy it.
		if (other.tag.Contains ("Bullet") && isVulnerable == true) {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			assistLife -= 1;
			EnemyHealth ();
		}

		if (other.name == "Enemy Missile(Clone)" && isVulnerable == true) {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			assistLife -= 3f;
			EnemyHealth ();
		}

		if (other.CompareTag ("Meteor") && isVulnerable == true) {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			assistLife -= 10f;
			EnemyHealth ();
		}
	}

	IEnumerator<float> SpriteFlash(){	
		// Hits during the roughly 0.06 s flash are ignored; at zero life isVulnerable stays false
		// so the dying helper takes no more hits.
		isVulnerable = false;
		thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		thisRender.material = AtlasMaterial;
		isVulnerable = assistLife > 0;
		yield return 0f;
	}

	public void EnemyHealth(){
		// Once life is zero or below, further hits are blocked and the one-second death starts.
		if (assistLife <= 0) {
			isVulnerable = false;
			// Stops this helper's volley in progress when it dies.
			Timing.KillCoroutines("SpecialFire" + GetHashCode());
			Timing.RunCoroutine(EnemyExplosion().CancelWith(gameObject));
		}
	}

	IEnumerator<float> EnemyExplosion(){
		// The renderer colour turns red across the 1 s wait; the flash then spawns at z -0.5 and
		// 0.1 scale.
		thisRender.DOColor(new Vector4(1f, 0.1569f, 0.1569f, 1f), 1f).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds (1f);
		MasterAudio.PlaySound ("Assist Died");
		Explosion.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
		GameObject ExplosionFlashRef = ExplosionFlash.Spawn (new Vector3 (transform.position.x, transform.position.y, -0.5f), Quaternion.Euler (0, 0, 0));
		ExplosionFlashRef.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		particleCustomRef.ExplodeAssistFX ();
		gameObject.Recycle ();
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}
}
