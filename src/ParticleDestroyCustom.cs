/*
 * Lets the rigidbody simulate physics while the object is enabled, and six seconds after each
 * enable makes it kinematic again and calls Recycle on the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class ParticleDestroyCustom : MonoBehaviour 
{
	// Private
	private ParticleSystem thisParticleSystem;
	private Rigidbody thisRigid;
	
	
	// Functions
	
	void Awake()		
	{
		thisRigid = GetComponent <Rigidbody>();
	}
	
	
	void OnEnable()	
	{
		thisRigid.isKinematic = false;
		Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
	}
	
	private IEnumerator<float> DestroyMe()	
	{
		yield return Timing.WaitForSeconds(6f);
		thisRigid.isKinematic = true;
		gameObject.Recycle();
		yield return 0f;
	}
}
