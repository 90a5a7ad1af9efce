/*
 * Flies a thrown grenade along a sine-shaped arc on each unpaused frame and explodes it on
 * touching the hero, a meteor, a platform or one of several bullet tags. An explosion spawns a
 * flash and three small collider objects 0.01 s apart, then recycles the grenade. A dash bullet
 * also triggers a brief global slow-down. A timer started on enable recycles grenades left more
 * than 5 units behind the camera.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using MovementEffects;
using UnityEngine;

public class EnemyGrenade : MonoBehaviour
{
    private GameData gameDataRef;
    private GameObject heroRef;
    private GameObject enemyRef;
    private GameObject cam;
    public GameObject ExplosionFlash;
    public GameObject Collider;
    private float elapsedTime;
    private bool canExplode;

    private void OnEnable()
    {
        cam = GameObject.Find("Main Camera");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        heroRef = GameObject.Find("Hero");
        canExplode = true;

        // The first check runs 2 s after enabling, then once a second until OnDisable cancels it.
        InvokeRepeating("DestroyOutofScreen", 2f, 1f);
        elapsedTime = 0;
    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    private void Update()
    {
        if (Time.timeScale != 0)
        {
            // elapsedTime restarts at 0 on each enable, so every throw begins at the same point of
            // the arc.
            elapsedTime += Time.deltaTime;
            // Forward speed is 8 * 0.5 = 4 units per second. The vertical term varies with elapsed
            // time through the sine, which gives the arc; its 9 per second is 0.15 a frame at 60
            // frames a second.
            transform.Translate(-transform.right * Time.deltaTime * 8f * 0.5f + 9f * Time.deltaTime * transform.up * (-3.1f * Mathf.Sin(-1f * elapsedTime - 1.3f) - 2.5f));
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // A tag such as BulletHero also contains Hero, so it matches here and again in the bullet
        // branch below.
        if (other.tag.Contains("Hero") || other.GetComponent<Collider>().CompareTag("Meteor"))
        {
            Timing.RunCoroutine(Explosion().CancelWith(gameObject));
            MasterAudio.PlaySound("Very Short Explosion");
            MasterAudio.PlaySound("Short Boom");
        }

        if (other.tag.Contains("Bullet"))
        {
            // Bullet tags not listed here pass through without exploding the grenade.
            if (other.tag.Contains("BulletHero") || other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(Explosion().CancelWith(gameObject));
                MasterAudio.PlaySound("Very Short Explosion");
                MasterAudio.PlaySound("Short Boom");
            }
            else if (other.CompareTag("BulletDash"))
            {
                Timing.RunCoroutine(Explosion().CancelWith(gameObject));
                MasterAudio.PlaySound("Very Short Explosion");
                MasterAudio.PlaySound("Short Boom");

                // This is not tied to the grenade with CancelWith, so the time scale still returns
                // to 1 even though the grenade is recycled.
                Timing.RunCoroutine(PauseBlock());
            }
        }

        if (other.CompareTag("Platform"))
        {
            Timing.RunCoroutine(Explosion().CancelWith(gameObject));
            MasterAudio.PlaySound("Very Short Explosion");
            MasterAudio.PlaySound("Short Boom");
        }
    }

    private IEnumerator<float> Explosion()
    {
        // canExplode is reset on every enable, so only the first run per enable does anything; a
        // second start from overlapping triggers ends at once.
        if (canExplode)
        {
            canExplode = false;

            ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.3f),
                Quaternion.Euler(0, 0, 0));

            // Three colliders at 0.3 scale are spawned, one per 0.01 s wait, so the blast takes
            // about 0.04 s before the grenade is recycled.
            for (int i = 1; i <= 3; i++)
            {
                GameObject colliderRef = Collider.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.3f),
                    Quaternion.Euler(0, 0, 0));
                colliderRef.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

                yield return Timing.WaitForSeconds(0.01f);
            }

            yield return Timing.WaitForSeconds(0.01f);

            gameObject.Recycle();
        }
    }

    private IEnumerator<float> PauseBlock()
    {
        // Time runs at 1% speed for a very short hit-stop, and the grenade is then recycled
        // straight away; the Explosion coroutine ends with it, before its later steps run.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1;

        gameObject.Recycle();

        yield return 0;
    }

    private void DestroyOutofScreen()
    {
        // Only horizontal lag counts: with the camera at x 20, a grenade at x 14.9 is recycled
        // (5.1 > 5) and one at x 15 is kept.
        if (cam.transform.position.x - transform.position.x > 5)
        {
            gameObject.Recycle();
        }
    }
}
