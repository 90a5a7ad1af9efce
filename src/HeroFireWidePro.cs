/*
 * Plays the stronger wide shot, using the same enable, shrink and recycle flow as the plain
 * version. It uses its own sound and ends in a fan of four specialFire copies rather than two. On
 * enable it resets its scale, slides 5 units right and spawns a spark. After 0.15 s a coroutine
 * shrinks it, fans out the copies and recycles it. Touching a platform or enemy first ends it
 * early with an impact particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using PathologicalGames;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class HeroFireWidePro : MonoBehaviour
{
    public GameObject Particle;
    public GameObject FireSpark;

    GameData gameDataRef;
    GameObject gameManagerRef;
    GameObject cam;

    float fireRotate;

    SpriteRenderer thisRender;



    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // DisappearCo shrinks the object to zero, so a pooled copy must be restored to full size
        // before it shows again.
        transform.localScale = new Vector3(1f, 1f, 1f);

        transform.DOMoveX(transform.position.x + 5f, .2f).SetEase(Ease.Linear);

        MasterAudio.PlaySound("Hero Fire Wide Pro");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, Random.Range(0, 90)));

        Invoke("Disappear", .15f);
    }

    void Disappear()
    {
        Timing.RunCoroutine(DisappearCo().CancelWith(gameObject));
    }

    public GameObject specialFire;

    IEnumerator<float> DisappearCo()
    {
        // Shrinking starts 0.15 s after enable, the fan spawns 0.08 s later and recycling follows
        // 0.02 s after that, so this 0.2 s tween never completes.
        transform.DOScale(new Vector3(0f, 0f, 0f), .2f).SetEase(Ease.OutElastic);

        yield return Timing.WaitForSeconds(.08f);
        // Four copies at 15-degree steps on each side of zero rotation give a denser fan than two
        // at plus and minus 30.
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, 15));
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, -15));
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, 30));
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, -30));

        yield return Timing.WaitForSeconds(.02f);
        gameObject.Recycle();
        yield return 0f;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The Contains check accepts any tag with Enemy in it.
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            var pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(pos, Quaternion.Euler(0, 0, 0));
            gameObject.Recycle();
        }
    }
}
