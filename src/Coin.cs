/*
 * Coin pickup thrown out by a random impulse and made collectible after 0.4 seconds. Once it is
 * within 2 units of the hero on both axes, a tween pulls it onto the hero. Touching the hero adds
 * one coin to the WarpBar, plays a sound, spawns a spark and recycles the coin. OnEnable resets
 * all per-activation state, and a repeating check recycles the coin once it falls behind the
 * camera.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;

public class Coin : MonoBehaviour {
	
	Rigidbody thisRigid;
	GameObject heroRef;
	WarpBar warpBarRef;
	/// <summary>
	/// True from each enable until ActivateMagnet ends, and again once collected, so a second
	/// trigger before Recycle cannot pay twice.
	/// </summary>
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
		// The int overload excludes the maximum, so x falls in -50..499 and most launches push
		// forward.
		int randomX = Random.Range(-50, 500);
		int randomY = Random.Range(100, 500);
		thisRigid.AddForce(new Vector3(randomX, randomY, 0));

		// CancelWith ties the countdown to this GameObject, so a coin recycled early does not
		// unlock later.
		Timing.RunCoroutine(ActivateMagnet().CancelWith(this.gameObject));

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
						// Auto-kill is off so the tween survives completion and can be restarted
						// every frame. OnTriggerEnter kills it, which is why OnEnable resets
						// firstActivation.
						tweener = transform.DOMove(heroRef.transform.position, 0.1f)
							.SetEase(Ease.InExpo).SetAutoKill(false);

						firstActivation = false;
					}
					
					// Passing true snaps the start to the current position, so each restart
					// re-aims from where the coin is.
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
				invinsible = true;	
				tweener.Pause();

				getCoinSpark.Spawn(new Vector3(transform.position.x,  
				                                                transform.position.y, 
				                                                transform.position.z), Quaternion.Euler(0f, 0f, 0f));

				MasterAudio.PlaySound("Coin Collect");

				warpBarRef.PickUpCoins(1);
				tweener.Kill();

				gameObject.Recycle();
			}
		}
	}	 

	void DestroyOutofScreen()
	{
		if (base.transform.position.x < cam.transform.position.x - 10)
		{
			 gameObject.Recycle(); 
		}
	}




}
