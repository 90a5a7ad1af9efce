/*
 * Larger short-range burst. On activation it sets its scale to 1.5 on both axes, plays its sound,
 * spawns a spark and tweens 6 units right over 0.3 seconds. After 0.15 seconds it shrinks to zero
 * width and recycles itself. A platform or "Enemy" hit leaves a particle and recycles it early,
 * and OnDisable cancels the invoke, the tagged coroutine and the tweens, so a reused burst starts
 * from a clean state.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireShortPro : MonoBehaviour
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
        // The scale is restored on every enable, since the last collapse left the x scale at zero.
        transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        MasterAudio.PlaySound("Hero Fire Short Pro");
        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
        transform.DOMoveX(transform.position.x + 6f, 0.3f).SetEase(Ease.OutCubic);
        // The collapse starts at 0.15 seconds and finishes at about 0.25 seconds, before the 0.3
        // second move would end.
        Invoke("Disappear", 0.15f);

    }

    private void Disappear()
    {
        // The tag includes this instance's hash, so KillCoroutines in OnDisable touches only this
        // burst's coroutine.
        Timing.RunCoroutine(DisappearCo().CancelWith(gameObject), "Disappear" + GetHashCode());
    }

    private void OnDisable()
    {
        // Recycled early with its burst, it drops its pending collapse and its move, so they
        // don't collapse or move it when the pool hands it out again, even in the same frame.
        CancelInvoke("Disappear");
        Timing.KillCoroutines("Disappear" + GetHashCode());
        transform.DOKill();
    }

    private IEnumerator<float> DisappearCo()
    {
        // The width shrinks to zero over 0.1 seconds with InExpo, staying wide until near the end.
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
            // Recycling here runs OnDisable, which stops the move and the pending collapse.
            gameObject.Recycle();
        }
    }

}
