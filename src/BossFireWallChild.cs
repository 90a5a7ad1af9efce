/*
 * Runs one piece of a fire wall. It fades to a cyan tint, stays harmless for 0.85 s, then turns
 * its trigger on and flickers until it is disabled. The hero, a meteor or a hero bullet blows it
 * up and recycles it. A dash bullet adds a short hit-stop before the recycle.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;
using UnityEngine;

public class BossFireWallChild : MonoBehaviour
{
    public GameObject Particle;
    GameObject cam;
    BoxCollider thisCollider;
    SpriteRenderer thisRender;
    Sequence fireFlash;
    void Awake()
    {
        cam = GameObject.Find("Main Camera");
        thisCollider = transform.GetComponent<BoxCollider>();
        thisRender = transform.GetComponent<SpriteRenderer>();
    }


    void OnEnable()
    {
        // Each reuse starts with the collider off and the colour full white, so a piece can only
        // hit once OnCollider has run.
        thisCollider.enabled = false;
        thisRender.color = new Vector4(1f, 1f, 1f, 1f);
        thisRender.DOColor(new Vector4(.67f, 1f, 1f, 1f), .3f);
        Invoke("OnCollider", .85f);
    }

    void OnDisable()
    {
        // The flicker loops with no end (-1), so it is killed here or it would keep running on the
        // pooled piece.
        fireFlash.Kill();
    }
    void OnCollider()
    {
        thisCollider.enabled = true;
        fireFlash = DOTween.Sequence();
        // Each loop lasts 0.1 s: 0.05 s to white, then 0.05 s back to the tint.
        fireFlash.SetLoops(-1);
        fireFlash.Append(thisRender.DOColor(new Vector4(1f, 1f, 1f, 1f), .05f)).
            Append(thisRender.DOColor(new Vector4(.67f, 1f, 1f, 1f), .05f));
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Hero") || other.GetComponent<Collider>().CompareTag("Meteor"))
        {
            Particle.Spawn(transform.position, Quaternion.Euler(0f, 270f, 0f));
            MasterAudio.PlaySound("Very Short Explosion");
            gameObject.Recycle();
        }

        if (other.tag.Contains("Bullet"))
        {
            if (other.tag.Contains("BulletHero") || other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Particle.Spawn(transform.position, Quaternion.Euler(0f, 270f, 0f));
                MasterAudio.PlaySound("Very Short Explosion");
                gameObject.Recycle();
            }
            else if (other.CompareTag("BulletDash"))
            {
                Particle.Spawn(transform.position, Quaternion.Euler(0f, 270f, 0f));
                MasterAudio.PlaySound("Very Short Explosion");
                Timing.RunCoroutine(PauseBlock());
            }
        }
    }
    /// <summary>
    /// Holds time at 1% for a 0.0005 s wait, then restores it and recycles the piece.
    /// </summary>
    IEnumerator<float> PauseBlock()
    {
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(2F / 4000);
        Time.timeScale = 1f;
        gameObject.Recycle();
        yield return 0;
    }
    void DestroyOutofScreen()
    {
        if (cam.transform.position.x - transform.position.x > 5f)
        {
            gameObject.Recycle();
        }

    }
}
