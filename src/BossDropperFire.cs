/*
 * Runs one boss shot. When enabled it dips half a unit, sweeps 20 units left and then recycles
 * itself. A touch from the hero, a meteor or a hero bullet cuts this short with an explosion. The
 * movement lives in the DOTween sequence held in fireMoveSequence, so OnDisable can kill it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using MovementEffects;
using UnityEngine;

public class BossDropperFire : MonoBehaviour
{
    private GameData gameDataRef;
    private GameObject gameManagerRef, cam;
    float groundYPos;
    public GameObject Particle;
    Sequence fireMoveSequence;
    void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
    }


    void OnEnable()
    {
        Timing.RunCoroutine(FireMove().CancelWith(gameObject));
    }

    void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
        // A shot recycled early on a hit must not be moved or recycled by its old sweep once reused.
        fireMoveSequence.Kill();
    }

    IEnumerator<float> FireMove()
    {
        // Both targets are read from the current position. A shot enabled at x=10, y=2 drops to
        // y=1.5 during 0.5 s, then eases to x=-10 during 1 s, so the recycle callback fires at 1.5
        // s.
        fireMoveSequence = DOTween.Sequence();
        fireMoveSequence.Append(transform.DOMoveY(transform.position.y - 0.5f, 0.5f)
            .SetEase(Ease.OutQuart)).Insert(0.5f, transform.DOMoveX(transform.position.x - 20f, 1f)
            .SetEase(Ease.InCirc)).AppendCallback(delegate() {
                gameObject.Recycle();
            });
        yield return Timing.WaitForSeconds(1.1f);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Hero") || other.GetComponent<Collider>().CompareTag("Meteor"))
        {
            Particle.Spawn(transform.position, Quaternion.Euler(0f, 270f, 0f));
            MasterAudio.PlaySound("Very Short Explosion");
            gameObject.Recycle();
            // A hero bullet's tag holds both "Hero" and "Bullet": it explodes the shot once.
            return;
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
                // A dash hit does not recycle at once; PauseBlock does it after the hit-stop. It
                // runs without CancelWith, so recycling the shot does not stop it before timeScale
                // is back at 1.
                Timing.RunCoroutine(PauseBlock());
            }
        }
    }
    /// <summary>
    /// Slows the game to 1% for a wait of 2F / 4000 = 0.0005 s, then restores normal speed and
    /// recycles the shot.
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
        // Recycles once the camera is more than 5 units to the right of the shot.
        if (cam.transform.position.x - transform.position.x > 5f)
        {
            gameObject.Recycle();
        }

    }
}
