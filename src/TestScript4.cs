/*
 * Plays out a falling object's death. On each enable it sinks at a fixed speed and flickers pink
 * and bright through three overlapping repeat calls. After 3.5 seconds it leaves coins, a flash
 * and three bomb colliders behind, then recycles itself. EnemyExplodeCo sets the timing and does
 * the teardown. The flicker coroutines recolour the renderer's own material, then put
 * AtlasMaterial back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;
using DarkTonic.MasterAudio;

public class TestScript4 : MonoBehaviour {

    Rigidbody thisRigid;
    ParticleCustom particleCustomRef;
    Tween myTween;

    public GameObject TargetBox;
    public Material AtlasMaterial;
    SpriteRenderer thisRender;
    public GameObject FloatSpark;
    public GameObject FloatExplosionSpark;
    public GameObject GoldCoin;

    public GameObject FollowCharge;
    public GameObject RapidCharge;

    public GameObject PuffSpark;
    public GameObject Ray;
    public GameObject BurningSpark;
    public GameObject BurstSpark;
    public GameObject ExplosionFlash;
    public GameObject BombCollider;

    public GameObject SmokeFX;
    GameObject SmokeFXChild;

    public GameObject SlashParticle;

    int damageType;

    public float enemyLife;

    void Awake() {
        thisRender = GetComponent<SpriteRenderer>();
        thisRigid = GetComponent<Rigidbody>();
        particleCustomRef = GetComponent<ParticleCustom>();
    }

    /// <summary>
    /// Forces only the vertical speed, to -1 every physics step, so gravity and hits cannot change
    /// the fall rate; x and z keep their values.
    /// </summary>
    void FixedUpdate() {
        Vector3 velocity = thisRigid.velocity;
        velocity.y = -1f;
        thisRigid.velocity = velocity;
    }

    void OnEnable() {
        enemyLife = 20.0f;

        Timing.RunCoroutine(EnemyExplodeCo().CancelWith(gameObject));

        // Every 0.2 s a pink flicker starts and every 0.03 s a death flicker starts. Each waits a
        // random 0.1 to 0.5 s first, so many run at once.
        InvokeRepeating("SpriteFlashRed", 0, 0.2f);
        InvokeRepeating("SpriteFlashDied", 0, 0.03f);
        InvokeRepeating("SpawnExplosionFlash", 0f, 0.35f);
    }

    /// <summary>
    /// Cancels every repeat started in OnEnable, so the next life does not inherit them.
    /// </summary>
    void OnDisable() {
        CancelInvoke("DestroyOutofScreen");
        CancelInvoke("Flying");
        CancelInvoke("EnemySwing");
        CancelInvoke("EnemyLowHealth");
        CancelInvoke("SpriteFlashRed");
        CancelInvoke("SpriteFlashDied");
        CancelInvoke("SpawnExplosionFlash");
    }

    IEnumerator<float> SpriteFlash() {
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);

        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        // Puts the sprite back on the shared atlas material after the colour changes.
        thisRender.material = AtlasMaterial;
        yield return 0f;
    }

    void SpriteFlashRed() {
            Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
    }

    IEnumerator<float> SpriteFlashRedCo() {
        yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);
        // The renderer's own material, made by the colour change, is destroyed, not left behind.
        Destroy(thisRender.material);
        thisRender.material = AtlasMaterial;
        yield return 0f;
    }
    void SpriteFlashDied() {
        Timing.RunCoroutine(SpriteFlashDiedCo().CancelWith(gameObject));
    }

    /// <summary>
    /// The tint is never set back to white; swapping back to AtlasMaterial is what ends this flash.
    /// </summary>
    IEnumerator<float> SpriteFlashDiedCo() {
        yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
        yield return Timing.WaitForSeconds(0.01f);
        thisRender.material.color = new Color(10, 10, 10, 10);

        yield return Timing.WaitForSeconds(0.01f);
        Destroy(thisRender.material);
        thisRender.material = AtlasMaterial;
        yield return 0f;
    }

    /// <summary>
    /// Slows the whole game through the global time scale, then sets it to 1, not to its earlier
    /// value.
    /// </summary>
    IEnumerator<float> PauseBlock() {
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;
        yield return 0f;
    }

    void EnemyLowHealth() {
        // Applies to life in (0, 5]. Each call in that band starts another repeating
        // SpriteFlashRed.
        if (enemyLife <= 5.0f && enemyLife > 0) {
            InvokeRepeating("SpriteFlashRed", 0, 0.2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            MasterAudio.PlaySound("Smoking");
        }
    }

    /// <summary>
    /// Random.Range(0, 2) returns 0 or 1, so 0 and 180 each come up half the time.
    /// </summary>
    int Flip() {
        int flip;
        if (Random.Range(0, 2) == 1) {
            flip = 0;
        } else {
            flip = 180;
        }
        return flip;
    }

    /// <summary>
    /// Both sparks are parented to this object so they fall with it.
    /// </summary>
    IEnumerator<float>EnemyExplodeCo() {
        GameObject BurningSparkRef = BurningSpark.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                       Quaternion.Euler(270, 90, 0));
        BurningSparkRef.transform.SetParent(gameObject.transform);

        GameObject FloatExplosionSparkRef = FloatExplosionSpark.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                          Quaternion.Euler(0, 0, 0));
        FloatExplosionSparkRef.transform.SetParent(gameObject.transform);

        // Fifteen 0.2 s waits plus the 0.5 s below add up to 3.5 s from enable to the blast.
        for (int i = 1; i <= 15; i++) {
            yield return Timing.WaitForSeconds(0.2f);
        }
        yield return Timing.WaitForSeconds(0.5f);

        // Detached before Recycle so it is no longer carried by this object.
        FloatExplosionSparkRef.transform.parent = null;
        // So is the burning spark if it is still here, or it would ride this object's next life.
        if (BurningSparkRef.transform.parent == transform) BurningSparkRef.transform.parent = null;

        for (int i = 1; i <= 3; i++) {
            GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));
        }

        ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));

        // Three bomb colliders are spawned at the same point.
        BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));

        BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));

        BombCollider.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));

        particleCustomRef.ExplodeFloatFX(damageType);
        thisRender.material = AtlasMaterial;
        MasterAudio.PlaySound("Short Explosion");
        MasterAudio.StopAllOfSound("Smoking");
        // Recycle comes after every spawn, and each spawn reads this object's position.
        gameObject.Recycle();
        yield return 0f;
    }

    /// <summary>
    /// Returns an angle within 90 degrees of 0: 270 to 360 or 0 to 90, each range half the time.
    /// The int Random.Range leaves out its upper bound, so 361 gives at most 360.
    /// </summary>
    int BurstSparkRotation() {
        int rotation;
        if (Random.Range(0, 2) == 1) {
            rotation = Random.Range(270, 361);
        } else {
            rotation = Random.Range(0, 91);
        }
        return rotation;
    }

    /// <summary>
    /// Places each flash up to 1 unit off in x and y around the object, and 0.2 lower in z. Its x
    /// and y scale each fall between 0.10 and 0.14.
    /// </summary>
    void SpawnExplosionFlash() {
        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(gameObject.transform.position.x + Random.Range(-1.0f, 1.0f),
                                                                        gameObject.transform.position.y + Random.Range(-1.0f, 1.0f),
                                                                        gameObject.transform.position.z - 0.2f),
                                                                        Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.12f + Random.Range(-0.02f, 0.02f), 
                                                             0.12f + Random.Range(-0.02f, 0.02f), 1.0f);
    }
}
