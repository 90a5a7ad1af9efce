/*
 * Runs one part of a pooled boss. On each enable it fades in through shader values and ignores
 * hits for three seconds. After that, tagged hero bullets lower enemyLife, and every bullet hit
 * ends in EnemyHealth. EnemyHealth first runs EnemyLowHealth: at 3 or less the part flashes red,
 * smokes, leaves layer 13 and falls. At 0.2 or less it sheds its smoke, drops coins and recycles
 * itself. Attacks go through EnemyFire, which starts EnemyCeeFire only while canAttack is set;
 * that coroutine clears canAttack until it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;
using DarkTonic.MasterAudio;

public class TestScript2 : MonoBehaviour {

    /// <summary>
    /// Awake replaces any Inspector value with a scene lookup by this name.
    /// </summary>
    public GameObject bossHealthBar;
    BossHealth bossHealthScript;

    bool canUpdateHealthBar;

    GameObject cam;
    GameData gameDataRef;

    Rigidbody thisRigid;
    BoxCollider thisColider;

    GameObject heroRef;
    HeroControl heroControlRef;
    ParticleCustom particleCustomRef;

    GameObject gameManagerRef;

    SpriteRenderer thisRender;
    /// <summary>
    /// Each entry pairs a shader float with a factor. SetValue writes progress times factor to
    /// every entry, so a factor of 2 sends 2.0 at the start of the fade and 0 at the end.
    /// </summary>
    public List<ShaderValue> values;
    float duration;
    Material mat;

    float speed;
    public GameObject GoldCoin;

    public GameObject SmokeFX;
    public GameObject ExplosionFlash;

    GameObject SmokeFXChild;

    bool canAttack;

    public GameObject ExplosionBlast;

    public GameObject bossSideUpRef;
    public GameObject bossSideDownRef;
    public GameObject bossSideOutRef;

    public GameObject bossParent;
    Sequence enemyCeeFireSequence;

    public GameObject GreenCharge;
    public GameObject WallFire;

    public GameObject SlashParticle;

    /// <summary>
    /// Copied from enemyLife on each enable, so it holds the starting 10.
    /// </summary>
    public float fullLife;
    public float enemyLife;

    /// <summary>
    /// Finds scene objects by name and caches components once per instance. OnEnable relies on mat
    /// and thisColider from here, and Unity runs Awake before the first OnEnable. If no GameManager
    /// is found, the GetComponent call on the null result throws.
    /// </summary>
    void Awake() {
        //FindGameObject References
        bossHealthBar = GameObject.Find("Boss Health");

        gameManagerRef = GameObject.Find("GameManager");
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        //GetComponent References
        thisRender = GetComponent<SpriteRenderer>();
        // Reading .material gives this renderer its own material copy. The shader fade and the
        // colour flashes all change that copy, so only this part is affected.
        mat = thisRender.material;
        thisRigid = GetComponent<Rigidbody>();
        thisColider = GetComponent<BoxCollider>();
        particleCustomRef = GetComponent<ParticleCustom>();
    }

    /// <summary>
    /// Counts pcg down from 1 to 0 at speed per second and sends it to the shader every frame. With
    /// speed 0.5 at 60 frames a second, each frame takes about 0.0083 off, so the fade lasts about
    /// two seconds.
    /// </summary>
    IEnumerator<float> Go() { //Shader
        float pcg = 1f;
        while (pcg > 0) {
            pcg -= speed * Time.deltaTime;
            SetValue(pcg);
            yield return Timing.WaitForOneFrame;
        }
        // The last pass of the loop can leave pcg slightly below zero, so the final write is
        // pinned to exactly 0.
        pcg = 0;
        SetValue(pcg);
        yield return 0f;
    }

    void SetValue(float v) { //Shader
       foreach (ShaderValue a in values) {
            mat.SetFloat(a.keyword, v * a.factor);
       }
    }

    /// <summary>
    /// Resets all per-life state, because a pooled object comes back through OnEnable, not Awake.
    /// </summary>
    void OnEnable() {
        mat.SetFloat("_pcg", 1f); //Shader
        duration = 2.0f; //Shader
        // speed is how much pcg drops per second: 1 / 2.0 = 0.5.
        speed = 1.0f / duration; //Shader

        canAttack = true;

        canUpdateHealthBar = false;

        // The collider stays off until ActivateCollider runs three seconds later, so bullets pass
        // through during the two-second fade.
        thisColider.enabled = false;
        // A pooled boss may come back falling and on layer 0 from its last life; 13 is the foes'
        // layer, as in EnemyDrone.
        thisRigid.useGravity = false;
        gameObject.layer = 13;

        // Smoke is spawned and attached only when the object has no children. Otherwise
        // SmokeFXChild keeps the reference it held before.
        if (transform.childCount == 0) {
            GameObject smokeRef = SmokeFX.Spawn(new Vector3(gameObject.transform.position.x,
                                                            gameObject.transform.position.y,
                                                            gameObject.transform.position.z),
                                                            Quaternion.Euler(0, 0, 0));

            smokeRef.transform.SetParent(gameObject.transform);
            // The smoke just parented is the only child at this point, so it is index 0.
            SmokeFXChild = gameObject.transform.GetChild(0).gameObject;   
            // The smoke starts silent; EnemyLowHealth turns its emission on.
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1.0f;
        }

        enemyLife = 10.0f;
        fullLife = enemyLife;
        Timing.RunCoroutine(Go().CancelWith(gameObject)); //Shader

        Invoke("ActivateCollider", 3f);
    }

    void ActivateCollider() {
        thisColider.enabled = true;
    }

    void StartUpdateHealthBar() {
        canUpdateHealthBar = true;
    }

    /// <summary>
    /// Finds the sibling parts by index as children 1, 2 and 3 of the parent. The parent needs at
    /// least four children, or GetChild throws.
    /// </summary>
    void GetParts() {
        bossParent = gameObject.transform.parent.gameObject;
        bossSideUpRef = transform.parent.GetChild(1).gameObject;
        bossSideDownRef = transform.parent.GetChild(2).gameObject;
        bossSideOutRef = transform.parent.GetChild(3).gameObject; 
    }

    /// <summary>
    /// Stops pending fire and red-flash repeats so they do not carry into the next life.
    /// </summary>
    void OnDisable() {
        CancelInvoke("EnemyFire");
        CancelInvoke("SpriteFlashRed");
    }

    /// <summary>
    /// Only triggers whose tag contains "Bullet" count. Hero bullets take HeroAttack times the
    /// factor in their tag: HeroAttack 2 with BulletHero2.5 takes 5. Follow, common and any other
    /// bullet tag take 1. BulletDash only slows time and deals no damage.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.tag.Contains("Bullet")) {
            if (other.CompareTag("BulletHero1.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack;

            } else if (other.CompareTag("BulletHero1.5")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 1.5f;
            
            } else if (other.CompareTag("BulletHero2.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2.0f;
            
            } else if (other.CompareTag("BulletHero2.5")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2.5f;
            
            } else if (other.CompareTag("BulletHero3.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 3.0f;

            } else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife--;
            
            } else if (other.CompareTag("BulletDash")) {
                Timing.RunCoroutine(PauseBlock());
            
            } else {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife--;
            }
            // Runs for every bullet, BulletDash included, so the low-health and death checks see
            // each hit.
            EnemyHealth();
        }
    }

    void OnCollisionEnter(Collision other) {
    }

    /// <summary>
    /// Two bright flashes, each 0.02 s long and 0.02 s apart, ending on white (1, 1, 1, 1) so the
    /// sprite's own colours show again.
    /// </summary>
    IEnumerator<float> SpriteFlash() {
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);

        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return 0f;
    }

    /// <summary>
    /// Each call starts its own coroutine, so flashes from repeated calls can overlap.
    /// </summary>
    void SpriteFlashRed() {
        Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
    }

    IEnumerator<float> SpriteFlashRedCo() {
        // The random 0.1 to 0.5 s wait keeps the 0.2 s repeats from flashing in a steady rhythm.
        yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);
        yield return 0f;
    }

    /// <summary>
    /// Changes the global time scale, which slows the whole game, and afterwards sets it to 1
    /// rather than to its earlier value.
    /// </summary>
    IEnumerator<float> PauseBlock() {
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;
        yield return 0f;
    }

    public void EnemyHealth() {
        EnemyLowHealth();

        // Life at or below 0.2 counts as dead, so a part left with 0.1 after a hit still dies.
        if (enemyLife <= 0.2f) {
            // Stops any running lunge so it does not keep moving the transform after recycling.
            enemyCeeFireSequence.Kill();
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0.0f;

            SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
            // The smoke is detached so it no longer moves with or belongs to this object.
            SmokeFXChild.transform.parent = null;

            GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                            Quaternion.Euler(0, 0, 0));
            ExplosionFlashRef.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            // Drops three coins at z -0.5.
            for (int i = 1; i <= 3; i++) {
                GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                            Quaternion.Euler(0, 0, 0));
            }
            DestroyThis();
            MasterAudio.PlaySound("Short Explosion");
            MasterAudio.StopAllOfSound("Smoking");
        }
    }

    /// <summary>
    /// Random.Range(0, 3) returns 0, 1 or 2. An attack therefore starts on one call in three, and
    /// only when no attack is running.
    /// </summary>
    void EnemyFire() {
        int fireChance = Random.Range(0, 3);

        if (canAttack && fireChance == 1) {
            Timing.RunCoroutine(EnemyCeeFire().CancelWith(gameObject));
        }
    }

    /// <summary>
    /// Holds canAttack false for the whole attack: a 0.6 s charge, then a 2.4 s wait. A new attack
    /// can start no sooner than 3 s after this one began.
    /// </summary>
    IEnumerator<float> EnemyCeeFire() {
        canAttack = false;
        GameObject greenChargeRef = GreenCharge.Spawn(new Vector3(gameObject.transform.position.x - 0.6f,
                                                        gameObject.transform.position.y,
                                                        gameObject.transform.position.z),
                                                        Quaternion.Euler(0, 0, 0));

        // Parenting keeps the charge effect on the part while it moves.
        greenChargeRef.transform.SetParent(gameObject.transform);
        yield return Timing.WaitForSeconds(0.6f);

        WallFire.Spawn(new Vector3(gameObject.transform.position.x - 1f,
                                   gameObject.transform.position.y,
                                   gameObject.transform.position.z),
                                   Quaternion.Euler(0, 0, 0));

        // Stored in a field so EnemyHealth can kill the lunge if the part dies mid-move.
        enemyCeeFireSequence = DOTween.Sequence();

        // Lunges to local x 2.0 in 0.2 s, then returns to local x 0 in 0.5 s. The values are
        // relative to the parent.
        enemyCeeFireSequence.Append(transform.DOLocalMoveX(2.0f, 0.2f).SetEase(Ease.OutExpo))
                            .Append(transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.Linear));
        
        yield return Timing.WaitForSeconds(2.4f);
        canAttack = true;
    }

    /// <summary>
    /// Applies to life in (0, 3]. Each hit that lands in this band starts another repeating
    /// SpriteFlashRed and plays Smoking again, until OnDisable cancels the repeats.
    /// </summary>
    void EnemyLowHealth() {
        if (enemyLife <= 3.0f && enemyLife > 0) {
            gameObject.layer = 0;
            InvokeRepeating("SpriteFlashRed", 0, 0.2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            MasterAudio.PlaySound("Smoking");

            thisRigid.useGravity = true;
        }
    }

    /// <summary>
    /// Stops attacks and spawns a random flash every 0.35 s. It tints and shakes the part for 1.5
    /// s, then runs the EnemyHealth teardown with a larger blast 2 units higher. DestroyThis
    /// cancels the repeats, so about five flashes appear, at 0, 0.35, 0.7, 1.05 and 1.4 s.
    /// </summary>
    IEnumerator<float> BossExplode() {
        CancelInvoke("EnemyFire");
        InvokeRepeating("SpawnExplosionFlash", 0f, 0.35f);

        thisRender.color = new Color(1, 1, 1, 1);
        thisRender.DOColor(new Color(1, 0.7f, 0.7f, 1), 1.5f).SetEase(Ease.Linear);

        // Shakes only on y, by up to 0.1, with vibrato 30 and randomness 50.
        transform.DOShakePosition(1.5f, new Vector3(0, 0.1f, 0), 30, 50, false);

        yield return Timing.WaitForSeconds(1.5f);
        SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0.0f;
        SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
        SmokeFXChild.transform.parent = null;
        ExplosionBlast.Spawn(new Vector3(transform.position.x, transform.position.y + 2.0f, -0.5f), Quaternion.Euler(0, 0, 0));

        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y + 2.0f, -0.5f),
                                                            Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.3f, 0.2f, 0.25f);

        for (int i = 1; i <= 3; i++) {
            GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));
        }
        DestroyThis();
        MasterAudio.PlaySound("Short Explosion");
        MasterAudio.StopAllOfSound("Smoking");
        
    }

    /// <summary>
    /// Cancels the repeating death effects before Recycle takes the object.
    /// </summary>
    void DestroyThis() {
        CancelInvoke("DyingFlash");
        CancelInvoke("SpawnExplosionFlash");
        //Recycle() instead of Destroy()
        gameObject.Recycle();
    }

    void DyingFlash() {
        Timing.RunCoroutine(DyingFlashCo().CancelWith(gameObject));
    }   

    IEnumerator<float> DyingFlashCo() {
        // Random.Range(1, 3) returns 1 or 2, so each flash type is chosen half the time.
        if (Random.Range(1, 3) == 1) {
            thisRender.material.color = new Color(10, 10, 10, 10);
            yield return Timing.WaitForSeconds(0.05f);
            thisRender.material.color = new Color(1, 1, 1, 1);
        } else {    //Type2
            thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
            yield return Timing.WaitForSeconds(0.05f);
            thisRender.material.color = new Color(1, 1, 1, 1);
        }
        yield return 0f;
    }

    /// <summary>
    /// Places each flash up to 1 unit off in x and y around a point 2 units above the part, and 0.2
    /// lower in z. Its x and y scale each fall between 0.06 and 0.10.
    /// </summary>
    void SpawnExplosionFlash() {
        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(gameObject.transform.position.x + Random.Range(-1.0f, 1.0f),
                                                                        gameObject.transform.position.y + 2.0f + Random.Range(-1.0f, 1.0f),
                                                                        gameObject.transform.position.z - 0.2f),
                                                                        Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.08f + Random.Range(-0.02f, 0.02f), 
                                                             0.08f + Random.Range(-0.02f, 0.02f), 1.0f);
    }
}
