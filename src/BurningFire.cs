using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// Flame of a FireTrap, on the pooled BurningFire prefab next to its ParticleSystem. FireTrap parents
/// it to the trap root and calls FireTrailStop when it turns the flame off, is destroyed or leaves the
/// screen.
/// </summary>
public class BurningFire : MonoBehaviour
{
	ParticleSystem thisParticleSystem;
	bool isStopping;

	void Awake()
	{
		thisParticleSystem = GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		// A reused flame burns again.
		isStopping = false;
		thisParticleSystem.enableEmission = true;
	}

	public void FireTrailStop()
	{
		// A second call (the trap's cleanup loops after the switch to firing up) does nothing.
		if (isStopping) return;
		isStopping = true;

		thisParticleSystem.enableEmission = false;
		// Detached at once, so the trap root is recycled without its old flames and at most one
		// flame is ever a child of the trap.
		transform.parent = null;
		Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
	}

	IEnumerator<float> DestroyMe()
	{
		// Lets the flame particles already out burn off.
		yield return Timing.WaitForSeconds(1f);
		gameObject.Recycle();
		yield return 0f;
	}
}
