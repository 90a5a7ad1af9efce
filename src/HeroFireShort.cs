/*
 * Short-range hero burst. On activation it resets its scale, plays a sound, spawns a spark and
 * tweens 5 units to the right over 0.3 seconds. After 0.15 seconds it shrinks to zero width and
 * recycles itself. A hit on a platform or an "Enemy"-tagged collider recycles it early, and
 * OnDisable clears the pending invoke, the tagged coroutine and the tweens, so a reused burst
 * starts from a clean state.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireShort : MonoBehaviour
{

    public GameObject Particle;
    public GameObject FireSpark;

    private GameData gameDataRef;
    private GameObject gameManagerRef;
    private GameObject cam;

    private float fireRotate;

    private SpriteRenderer thisRender;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // The scale is reset on every enable because the previous life's collapse left the x scale
        // at zero.
        transform.localScale = new Vector3(1f, 1f, 1f);
        MasterAudio.PlaySound("Hero Fire Short");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));

        transform.DOMoveX(transform.position.x + 5f, 0.3f).SetEase(Ease.OutCubic);
        // The collapse starts at 0.15 seconds and ends at about 0.25 seconds, so the burst is
        // recycled before its 0.3 second move finishes.
        Invoke("Disappear", 0.15f);

    }

    private void Disappear()
    {
        // The tag combines the name with this instance's hash, so KillCoroutines in OnDisable
        // stops only this instance's coroutine.
        Timing.RunCoroutine(DisappearCo().CancelWith(gameObject), "Disappear" + GetHashCode());
    }

    private void OnDisable()
    {
        // A shot recycled early by a hit drops its pending collapse and its tweens, so they don't
        // move or collapse it when the pool hands it out again.
        CancelInvoke("Disappear");
        Timing.KillCoroutines("Disappear" + GetHashCode());
        transform.DOKill();
    }

    private IEnumerator<float> DisappearCo()
    {
        // InExpo keeps the width almost full until late in the 0.1 seconds, then snaps it to zero.
        transform.DOScaleX(0f, 0.1f).SetEase(Ease.InExpo);

        yield return Timing.WaitForSeconds(0.1f);

        gameObject.Recycle();

        yield return 0f;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            Vector3 effectPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(effectPosition, Quaternion.Euler(0, 0, 0));
            // Recycling here fires OnDisable, which stops the move and the pending collapse.
            gameObject.Recycle();
        }
    }

}
