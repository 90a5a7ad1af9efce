/*
 * Drives a pickup helper that falls under gravity until the hero touches it, then follows the hero
 * at a random offset and speed and now and then fires a shot aimed at a visible enemy. OnEnable
 * restores the pickup state, and OnTriggerEnter either activates the helper or subtracts life per
 * hit. Activated starts the follow tween that Update retargets every frame and a 0.2 s EnemyFire
 * loop. When life runs out, EnemyHealth cancels any charge and EnemyExplosion tints, explodes and
 * recycles the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;

public class PowerUpDrone : MonoBehaviour {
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
	public Sprite IdleAssistPlane;
	Vector3 randomActivatedPos;

    public GameObject Target;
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
	/// Undoes what activation and death change, including the red renderer tint EnemyExplosion
	/// leaves, so a reused drone starts as a white, falling, animated pickup.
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
		// Layer 18 and the ignored hero collision keep the hero from activating it twice; with
		// gravity and animator off, only the tween moves it.
		gameObject.layer = 18;
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), GetComponent<BoxCollider> (), true);
		MasterAudio.PlaySound("Assist Activated");
		isActivated = true;

		thisRigid.useGravity = false;
		thisAnimator.enabled = false;
		thisRender.sprite = IdleAssistPlane;

        Timing.RunCoroutine(Appear().CancelWith(gameObject));
		
		assistLife = 2;
		randomActivatedPos = heroControlRef.AssistCheck ();

		// Range(1, 4) yields 1 to 3, so one tier always applies; SetSpeedBased below reads
		// followSpeedFloat as units per second.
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
		// AutoKill is off so this one tweener survives completion and Update can restart it every
		// frame.
		tweener = transform.DOMove (heroRef.transform.position + Vector3.up * 2 + Vector3.right * 3, followSpeedFloat).SetSpeedBased().SetAutoKill (false);
	}

	void Update(){
		if (isActivated) {
			// Snapping the start to the current position and aiming at hero plus offset keeps the
			// drone chasing that moving point at constant speed.
			tweener.ChangeEndValue(heroRef.transform.position + randomActivatedPos, true).Restart();
		}
	}

	void OnDisable(){
		CancelInvoke ("EnemyFire");
	}

	/// <summary>
	/// Reading material gives this renderer its own copy, so the over-bright value fading to white
	/// over 1 s affects only this drone; after 2 s the shared AtlasMaterial is put back.
	/// </summary>
	IEnumerator<float> Appear(){
		thisRender.material.color = new Color(2f, 2f, 2f, 2f);
		thisRender.material.DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds(2f);
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	void EnemyFire(){
		if (canFire) {
            int random = UnityEngine.Random.Range(0, 10);

            //Looks for target.

            List<GameObject> objectsToCheck = new List<GameObject>();

            GameObject[] all = GameObject.FindGameObjectsWithTag("Enemy");

            if(all.Length > 0) {
				for (int i = 0; i < all.Length; i++) {
					// Every Enemy-tagged object must carry a SpriteRenderer; only those some
					// camera renders become candidates.
					if (all [i].GetComponent<SpriteRenderer> ().isVisible) {
						objectsToCheck.Add (all [i]);
					}
				}
			}

            // A roll of 2 from 0 to 9 is a one-in-ten chance per 0.2 s tick, so on average one
            // charge starts per 2 s of ready ticks.
            if (random == 2 && objectsToCheck.Count > 0) {
                Target = objectsToCheck[UnityEngine.Random.Range(0, objectsToCheck.Count)];
                // Tagged "SpecialFire" with this drone's own number so EnemyHealth can stop its
                // charge in progress when it dies, and no other assist's.
                Timing.RunCoroutine(SpecialFire().CancelWith(gameObject), "SpecialFire" + GetHashCode());
            } 
        }
	}

	/// <summary>
	/// canFire stays false from the 0.5 s charge through the 1.5 s after the shot, so charges start
	/// at least 2 s apart and never overlap.
	/// </summary>
	IEnumerator<float> SpecialFire(){
		canFire = false;
		MasterAudio.PlaySound ("Charge");
		GameObject BlueChargeSparkRef = BlueChargeSpark.Spawn (new Vector3 (transform.position.x + 0.4f, transform.position.y, 0), Quaternion.Euler (0, 0, 0));
		BlueChargeSparkRef.transform.SetParent (gameObject.transform);
		yield return Timing.WaitForSeconds (0.5f);
		GameObject fireRef;
		fireRef = Fire1.Spawn(new Vector3 (transform.position.x + 0.4f, transform.position.y, transform.position.z), Quaternion.Euler (0, 0, 0));
		fireRef.GetComponent<TwoDHomingMissiles.FollowFireController>().target = Target;

		yield return Timing.WaitForSeconds (1.5f);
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
		// Brief invulnerability during the 0.06 s flash, so overlapping hits in that window are
		// ignored. A drone at zero life stays invulnerable while it explodes.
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

	/// <summary>
	/// Called after each hit; once life is zero or below it blocks further hits, stops any charge
	/// and starts the one-second death.
	/// </summary>
	public void EnemyHealth(){
		if (assistLife <= 0) {
			isVulnerable = false;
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
		thisRender.material = AtlasMaterial;
		gameObject.Recycle ();
		yield return 0f;
	}
}
