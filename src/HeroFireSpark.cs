/*
 * Short-lived spark effect. Each activation sets the animator's "Spark" flag, waits 0.1 seconds
 * and recycles the object. Disabling clears the flag, so the next activation switches it on again
 * from false.
 */
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireSpark : MonoBehaviour
{
    private Animator thisAnimator;

    private void OnEnable()
    {
        // The Animator is fetched on enable, which always runs before OnDisable, so the reset
        // there has it.
        thisAnimator = GetComponent<Animator>();
        Timing.RunCoroutine(DestroyMe().CancelWith(gameObject));
    }
    private void OnDisable()
    {
        thisAnimator.SetBool("Spark", false);
    }


    IEnumerator<float> DestroyMe()
    {

        thisAnimator.SetBool("Spark", true);
        yield return Timing.WaitForSeconds(0.1f);
        gameObject.Recycle();
        yield return 0f;
    }


    void Update()
    {

    }
}
