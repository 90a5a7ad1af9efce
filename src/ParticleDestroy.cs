/*
 * Turns emission on each time the object is enabled, then one second later turns it off and calls
 * Recycle on the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class ParticleDestroy : MonoBehaviour 
{

	// Private
	private ParticleSystem thisParticleSystem;


	// Functions

	void Awake()		
	{
		thisParticleSystem = gameObject.GetComponent <ParticleSystem>();
	}


	void OnEnable()	
	{
		thisParticleSystem.enableEmission = true;
		// CancelWith ends the coroutine along with this object.
		Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
	}

	private IEnumerator<float> DestroyMe()	
	{
		yield return Timing.WaitForSeconds(1f);
		thisParticleSystem.enableEmission = false;
		gameObject.Recycle();
		yield return 0f;
	}


}
