/*
 * Large coin pickup that works like the ordinary coin but is worth five coins and plays its own
 * sound. It is launched by a random impulse and becomes collectible after 0.4 seconds. Within 2
 * units of the hero it is tweened onto the hero, then collected on trigger contact and recycled. A
 * repeating check recycles it once it is more than 10 units behind the camera.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

using MovementEffects;
using System.Collections;
using System.Collections.Generic;

public class CoinBig : MonoBehaviour {
	
	Rigidbody thisRigid;
	GameObject heroRef;
	WarpBar warpBarRef;
	bool invinsible;
	Tweener tweener;
	public GameObject getCoinSpark;
	bool firstActivation;
	GameObject cam;

	
	
	void Awake()
	{
		thisRigid = GetComponent<Rigidbody>();
		
		heroRef = GameObject.Find ("Hero");
		warpBarRef = GameObject.Find ("Warp Fill").GetComponent<WarpBar>();
		cam = GameObject.Find("Main Camera");
	}
	
	void OnEnable()
	{
	
		invinsible = true;	
		firstActivation = true;
		
		Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<BoxCollider>());
		// x is -500..499 (max excluded), so launches go either way roughly evenly, unlike the
		// forward-biased small coin.
		int randomX = Random.Range(-500, 500);
		int randomY = Random.Range(100, 500);
		thisRigid.AddForce(new Vector3(randomX, randomY, 0));
		
		Timing.RunCoroutine(ActivateMagnet().CancelWith(this.gameObject));
		
		// The first check runs after 2 seconds, then every second. OnDisable cancels it so invokes
		// do not stack on reuse.
		InvokeRepeating("DestroyOutofScreen", 2, 1);
	}
	
	void OnDisable()
	{
		CancelInvoke("DestroyOutofScreen");
	}

	
	void Update()
	{
		if (Mathf.Abs(transform.position.x - heroRef.transform.position.x) < 2)
		{
			if (Mathf.Abs(transform.position.y - heroRef.transform.position.y) < 2)
			{
				if (!invinsible)
				{
					if (firstActivation)
					{					 
						// Created once per activation with auto-kill off. Later frames only move
						// its end point to the hero and restart it.
						tweener = transform.DOMove(heroRef.transform.position, 0.1f)
							.SetEase(Ease.InExpo).SetAutoKill(false);
						
						firstActivation = false;
					}
					
					tweener.ChangeEndValue(heroRef.transform.position, true).Restart();
				}
				
			}
		}
		
	}
	
	
	IEnumerator<float> ActivateMagnet()
	{
		yield return Timing.WaitForSeconds(0.4f);
		invinsible = false;

		yield return 0f;
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.gameObject.name == "Hero")
		{
			if (!invinsible)
			{
				// Set before any other work so overlapping trigger events cannot add coins more
				// than once.
				invinsible = true;	
				tweener.Pause();
				
				getCoinSpark.Spawn(new Vector3(transform.position.x,  
				                                                transform.position.y, 
				                                                transform.position.z), Quaternion.Euler(0f, 0f, 0f));
				
				MasterAudio.PlaySound("Coin Collect 2");
				
				warpBarRef.PickUpCoins(5);
				tweener.Kill();
				
				gameObject.Recycle();
			}
		}
	}	 
	
	void DestroyOutofScreen()
	{
		if (base.transform.position.x < cam.transform.position.x - 10)
			gameObject.Recycle();
	}

}
