/*
 * Child piece of a short burst. On activation it sets a narrow width, plays the short-shot sound,
 * spawns a spark 3 units ahead and tweens 8 units right over 0.3 seconds. After 0.15 seconds it
 * shrinks to zero width and then recycles its parent, taking the whole burst with it. It has no
 * trigger handler of its own.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireShortChild : MonoBehaviour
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
        // The width is set to 0.167 on each enable, which also undoes the zero width left by the
        // last collapse.
        transform.localScale = new Vector3(0.167f, 1f, 1f);
        MasterAudio.PlaySound("Hero Fire Short");

        FireSpark.Spawn(new Vector3(transform.position.x + 3f, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0));

        // The target is 3 + 5 = 8 units right of the starting x.
        transform.DOMoveX(transform.position.x + 3f + 5f, 0.3f).SetEase(Ease.OutCubic);
        Invoke("Disappear", 0.15f);

    }

    private void Disappear()
    {
        // The per-instance hash in the tag lets OnDisable kill exactly this coroutine.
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
        transform.DOScaleX(0f, 0.1f).SetEase(Ease.InExpo);

        yield return Timing.WaitForSeconds(0.1f);

        // This recycles the parent rather than the child itself, so the child must be under a
        // parent when the coroutine ends.
        gameObject.transform.parent.Recycle();

        yield return 0f;
    }
}
