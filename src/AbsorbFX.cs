using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;

public class AbsorbFX : MonoBehaviour
{
	Rigidbody thisRigid;
	GameObject heroRef;
	bool invinsible = false;
	Tweener tweener;
	bool firstActivation = false;
	GameObject cam;

	// Use this for initialization
	void Awake()
	{
		thisRigid = GetComponent<Rigidbody>();
		heroRef = GameObject.Find ("Hero");
		cam = GameObject.Find ("Main Camera");
	}

	void OnEnable()
	{
		// Reset each enable so Update builds a new tween, because the old one is killed on pickup.
		firstActivation = true;
		// The magnet and the pickup wait 0.4 s after each enable, until ActivateMagnet clears this.
		invinsible = true;
		Physics.IgnoreCollision (heroRef.GetComponent<CapsuleCollider> (), GetComponent<BoxCollider> ());
		Timing.RunCoroutine(ActivateMagnet().CancelWith(gameObject));
	}

	void OnDisable()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!invinsible) {
			if (firstActivation) {
				// Auto-kill off keeps this tween reusable for the per-frame restarts below.
				tweener = transform.DOMove (heroRef.transform.position, 0.1f).SetEase (Ease.Flash).SetAutoKill (false);
				firstActivation = false;
			}
			tweener.ChangeEndValue (heroRef.transform.position, true).Restart ();
		}
	}

	IEnumerator<float> ActivateMagnet()
	{
		yield return Timing.WaitForSeconds (0.4f);
		invinsible = false;
		yield return 0f;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "Hero" && !invinsible) {
			// A life item gives the hero health, a fuel item fuel: 1 point, 2 for a big one, up to full.
			HeroControl heroControlRef = heroRef.GetComponent<HeroControl> ();
			float amount = name.Contains ("Big") ? 2f : 1f;
			if (name.StartsWith ("Game Life") && heroControlRef.HeroHealthPointRef < heroControlRef.HeroHealthPointFull) {
				heroControlRef.HeroHealthPointRef = Mathf.Min (heroControlRef.HeroHealthPointRef + amount, heroControlRef.HeroHealthPointFull);
			} else if (name.StartsWith ("Game Fuel") && heroControlRef.HeroFuelPointRef < heroControlRef.HeroFuelPointFull) {
				heroControlRef.HeroFuelPointRef = Mathf.Min (heroControlRef.HeroFuelPointRef + amount, heroControlRef.HeroFuelPointFull);
			}
			tweener.Pause ();
			// Required since auto-kill is off.
			tweener.Kill ();
			gameObject.Recycle ();
		}
	}
}
