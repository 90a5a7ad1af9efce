/*
 * Pooled particle effect that turns emission on each time it is enabled and recycles itself 2 s
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class ParticleDestroyLong : MonoBehaviour
{

    ParticleSystem thisParticleSystem;

    void Awake()
    {
        thisParticleSystem = gameObject.GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        thisParticleSystem.enableEmission = true;
        Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
    }

    IEnumerator<float> DestroyMe()
    {
        yield return Timing.WaitForSeconds(2f);

        // Emission is switched off before recycling, and OnEnable turns it back on for the next
        // use.
        thisParticleSystem.enableEmission = false;
        gameObject.Recycle();
        yield return 0f;
    }
}
