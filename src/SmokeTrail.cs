using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// On the pooled SmokeFX prefab, next to its ParticleSystem. The owner keeps it as a child and
/// switches emission itself; on the owner's death SmokeTrailStop ends the trail, the owner detaches it,
/// and the smoke goes back to the pool once the last puffs have faded.
/// </summary>
public class SmokeTrail : MonoBehaviour
{
	ParticleSystem thisParticleSystem;

	void Awake()
	{
		thisParticleSystem = GetComponent<ParticleSystem>();
	}

	public void SmokeTrailStop()
	{
		thisParticleSystem.enableEmission = false;
		// The owner unparents the smoke right after this call, so the timer outlives the owner's
		// recycle.
		Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
	}

	/// <summary>
	/// Waits 2 s for the particles already out to fade, as ParticleDestroySmoke does.
	/// </summary>
	IEnumerator<float> DestroyMe()
	{
		yield return Timing.WaitForSeconds(2f);
		gameObject.Recycle();
		yield return 0f;
	}
}
