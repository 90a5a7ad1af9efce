/*
 * Plays a short explosion ray each time this pooled object is enabled: it gets a random flat
 * scale, turns to a random Z angle over 0.2 seconds and recycles itself after 0.25 seconds.
 * Meanwhile a repeating invoke starts a flash coroutine every 0.03 seconds, so several overlap,
 * each setting the renderer's material to full and then quarter alpha before restoring the atlas
 * material.
 */
using DG.Tweening;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionRay : MonoBehaviour
{
    SpriteRenderer thisRender;
    public Material AtlasMaterial;
    // Use this for initialization
    void Awake()
    {
        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        transform.localScale = new Vector3(Random.Range(0.2f, 0.7f),Random.Range(0.1f, 0.4f), 0.5f);
        Timing.RunCoroutine(RayRotate().CancelWith(gameObject));
        InvokeRepeating("SpriteFlashDied", 0f, 0.03f);
    }

    private void OnDisable()
    {
        CancelInvoke("SpriteFlashDied");
    }

    IEnumerator<float> RayRotate()
    {
        transform.DOLocalRotate(new Vector3(transform.rotation.eulerAngles.x, 0, Random.Range(0, 360)), 0.2f);

        // The extra 0.05 seconds lets the 0.2-second rotation finish before the ray is recycled.
        yield return Timing.WaitForSeconds(0.25f);
        gameObject.Recycle();
        yield return 0f;
    }

    private void SpriteFlashDied()
    {
        Timing.RunCoroutine(SpriteFlashDiedCo().CancelWith(gameObject));
    }

    IEnumerator<float> SpriteFlashDiedCo()
    {
        thisRender.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        yield return Timing.WaitForSeconds(.05f);
        thisRender.material.color = new Color(1.0f, 1.0f, 1.0f, .25f);
        yield return Timing.WaitForSeconds(.05f);
        // Restores the shared atlas material after the flashes have been written to the renderer's
        // own material, which is destroyed rather than left behind.
        Destroy(thisRender.material);
        thisRender.material = AtlasMaterial;
        yield return 0f;
    }
}
