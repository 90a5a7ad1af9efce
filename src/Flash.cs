/*
 * Makes a sprite blink: after a random 0.1 to 0.2s it hides the renderer for 0.05s, then repeats
 * without end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;

public class Flash : MonoBehaviour
{
    public SpriteRenderer thisRender;
    private void Awake() {
        thisRender = GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        Timing.RunCoroutine(Blink().CancelWith(gameObject));
    }


    IEnumerator<float> Blink()
    {
        // The loop has no exit; only CancelWith stops it.
        while (true)
        {
            yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.2f));
            thisRender.enabled = false;
            yield return Timing.WaitForSeconds(0.05f);
            thisRender.enabled = true;
        }
    }
}
