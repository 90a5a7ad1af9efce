/*
 * Plays a short-lived wide shot that resets its scale, slides 5 units right, plays its sound and
 * spawns a spark each time it is enabled. After 0.15 s a coroutine shrinks it, spawns two
 * specialFire copies at +30 and -30 degrees, and recycles it. Touching a platform or enemy first
 * ends it early with an impact particle instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using PathologicalGames;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class HeroFireWide : MonoBehaviour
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
        // Scale is reset here because DisappearCo leaves it at zero, so a reused object would
        // otherwise start invisible.
        transform.localScale = new Vector3(1f, 1f, 1f);

        transform.DOMoveX(transform.position.x + 5f, .2f).SetEase(Ease.Linear);

        MasterAudio.PlaySound("Hero Fire Wide");

        // Random.Range with int arguments excludes 90, so the spark's tilt is 0 to 89 degrees.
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
        // Timeline from enable: shrinking starts at 0.15 s, the pair spawns at 0.23 s and
        // recycling happens at 0.25 s, before this 0.2 s scale tween can finish.
        transform.DOScale(new Vector3(0f, 0f, 0f), .2f).SetEase(Ease.OutElastic);

        yield return Timing.WaitForSeconds(.08f);
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, 30));
        specialFire.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0f, 0f, -30));

        yield return Timing.WaitForSeconds(.02f);
        gameObject.Recycle();
        yield return 0f;
    }


    private void OnTriggerEnter(Collider other)
    {
        // Any tag containing Enemy counts, not only an exact match.
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            var pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(pos, Quaternion.Euler(0, 0, 0));
            gameObject.Recycle();
        }
    }



}
