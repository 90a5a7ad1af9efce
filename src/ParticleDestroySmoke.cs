/*
 * Pooled smoke effect that emits for 10 s after each enable, then stops emitting and waits 2 s
 * more before recycling so particles already in the air can fade out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;


public class ParticleDestroySmoke : MonoBehaviour
{

    ParticleSystem thisParticleSystem;

    void Awake()
    {
        thisParticleSystem = gameObject.GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        thisParticleSystem.enableEmission = true;
        // A fresh timer starts on every enable, and CancelWith ties it to this object.
        Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
    }

    IEnumerator<float> DestroyMe()
    {
        yield return Timing.WaitForSeconds(10f);

        thisParticleSystem.enableEmission = false;
        yield return Timing.WaitForSeconds(2f);
        gameObject.Recycle();
        yield return 0f;
    }
}
