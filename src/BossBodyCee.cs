/*
 * Runs one boss body part through its life. OnEnable resets life, layer and physics, adds a smoke
 * child, fades shader values in, and uses Invoke to turn on the collider, the health bar and the
 * sibling lookup after set delays. Hero bullets entering the trigger take off life scaled by their
 * tag. EnemyHealth then starts smoking and falling at 5 life or less, and runs BossExplode at 0.2
 * or less. Firing is tried every 0.3 s, gated by canAttack, which EnemyCeeFire clears for its
 * 3-second charge, wall fire and lunge. BossExplode ends the sibling parts, drops pickups,
 * recycles this object and tells the parent to destroy itself.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects scene objects named Boss Health, GameManager, Main Camera and Hero, and a parent with a
/// BossParent component whose children 1 to 3 carry BossCommonTrigger.
/// </summary>
public class BossBodyCee : MonoBehaviour
{
    public GameObject bossHealthBar;
    private BossHealth bossHealthScript;
    /// <summary>
    /// Stays false for the first second of each life, so Update does not push the bar until
    /// StartUpdateHealthBar sets it.
    /// </summary>
    private bool canUpdateHealthBar;

    GameObject cam;
    private GameData gameDataRef;
    Rigidbody thisRigid;
    private BoxCollider thisColider;
    private GameObject heroRef;
    private HeroControl heroControlRef;
    ParticleCustom particleCustomRef;

    private GameObject gameManagerRef;
    private SpriteRenderer thisRender;
    /// <summary>
    /// Each entry's keyword is set to the fade progress times its factor by SetValue.
    /// </summary>
    public List<ShaderValue> values;
    float duration;
    Material mat;
    /// <summary>
    /// Set to 1 / duration, so with duration 2 the fade value drops by 0.5 per second.
    /// </summary>
    float speed;
    public GameObject Coin;
    public GameObject BigCoin;
    public GameObject Life;
    public GameObject BigLife;
    public GameObject Fuel;
    public GameObject BigFuel;
    public GameObject SmokeFX;
    public GameObject ExplosionFlash;
    GameObject SmokeFXChild;
    public GameObject ExplosionBurst;

    bool canAttack;

    public GameObject bossSideUpRef, bossSideDownRef, bossSideOutRef, bossParent;

    /// <summary>
    /// Holds the latest lunge tween so BossExplode can stop it before the body falls.
    /// </summary>
    Sequence enemyCeeFireSequence;

    public GameObject GreenCharge;
    public GameObject WallFire;
    public GameObject SlashParticle;

    /// <summary>
    /// Both are reset to 20 on each enable; Update sends them to the bar as current and maximum.
    /// </summary>
    public float fullLife, enemyLife;

    private void Awake()
    {
        // Each lookup is by object name, and each result is used right away, so every named object
        // must be in the scene when this body wakes.
        bossHealthBar = GameObject.Find("Boss Health");
        bossHealthScript = bossHealthBar.GetComponent<BossHealth>();
        gameManagerRef = GameObject.Find("GameManager");
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRender = GetComponent<SpriteRenderer>();
        // Read once here; SetValue writes its shader floats to this material.
        mat = thisRender.material;
        thisRigid = GetComponent<Rigidbody>();
        thisColider = GetComponent<BoxCollider>();
        heroControlRef = heroRef.GetComponent<HeroControl>();

        particleCustomRef = GetComponent<ParticleCustom>();
    }

    void OnEnable()
    {

        duration = 2f;
        speed = 1f / duration;

        canAttack = true;

        canUpdateHealthBar = false;

        // The collider stays off until ActivateCollider runs 3 s later, so bullets pass through
        // while the body fades in.
        thisColider.enabled = false;
        // A pooled body may come back falling and on layer 0 from its last life; 13 is the foes'
        // layer, as in EnemyDrone.
        thisRigid.useGravity = false;
        gameObject.layer = 13;

        // Smoke is spawned only while the body has no children, so GetChild(0) is the smoke just
        // parented. Its emission starts off and EnemyLowHealth turns it on.
        if (transform.childCount == 0)
        {
            GameObject smokeRef = SmokeFX.Spawn(new Vector3(gameObject.transform.position.x,
                                                                gameObject.transform.position.y,
                                                                gameObject.transform.position.z),
                                                                Quaternion.Euler(0, 0, 0));

            smokeRef.transform.SetParent(gameObject.transform);
            SmokeFXChild = gameObject.transform.GetChild(0).gameObject;

            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1f;
        }

        enemyLife = 20f;
        fullLife = enemyLife;

        // CancelWith ends the fade coroutine if this object goes away first.
        Timing.RunCoroutine(Go().CancelWith(gameObject));

        // Sibling parts are looked up 0.1 s after enable, so DestroyParts only knows them after
        // that.
        Invoke("GetParts",0.1f);
        // The first fire check comes at 3 s, then one every 0.3 s.
        InvokeRepeating("EnemyFire", 3f, 0.3f);

        Invoke("ActivateCollider", 3f);

        Invoke("StartUpdateHealthBar", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (canUpdateHealthBar)
        {
            bossHealthScript.UpdateBar(enemyLife, fullLife);
        }

    }

    void ActivateCollider()
    {
        thisColider.enabled = true;
    }

    void StartUpdateHealthBar()
    {
        Debug.Log("Updatebar");
        canUpdateHealthBar = true;
    }

    void GetParts()
    {
        // Takes children 1, 2 and 3 of the parent as the three side parts, whichever child this
        // body is.
        bossParent = gameObject.transform.parent.gameObject;

        bossSideUpRef = transform.parent.GetChild(1).gameObject;
        bossSideDownRef = transform.parent.GetChild(2).gameObject;
        bossSideOutRef = transform.parent.GetChild(3).gameObject;


    }

    void OnDisable()
    {

        // Stops the repeating calls so a reused body neither fires nor flashes. Clearing
        // SpriteFlashRed also lets EnemyLowHealth start again in the next life.
        CancelInvoke("EnemyFire");
        CancelInvoke("SpriteFlashRed");
        CancelInvoke("DyingFlash");
        CancelInvoke("SpawnExplosionFlash");


    }


    void OnTriggerEnter(Collider other)
    {

        // Only tags containing Bullet count. Exact tags then set the damage: for HeroAttack 4,
        // BulletHero2.5 takes 10 and BulletHero3.0 takes 12. Any other Bullet tag takes 1.
        if (other.tag.Contains("Bullet"))
        {

            if (other.CompareTag("BulletHero1.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack;
            }
            else if (other.CompareTag("BulletHero1.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 1.5f;
            }
            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 2f;
            }
            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 2.5f;
            }
            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 3f;
            }
            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;

            }
            else if (other.CompareTag("BulletDash"))
            {
                // A dash hit deals no damage and only briefly slows time.
                Timing.RunCoroutine(PauseBlock());
            }
            else
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;

            }

            // Runs after every bullet hit, the dash included, so the thresholds are checked even
            // when life did not change.
            EnemyHealth();
        }
    }

    void OnCollisionEnter(Collision other)
    {


    }

    IEnumerator<float> SpriteFlash()
    {

        // A colour above 1 over-brightens the sprite, so the body blinks bright and normal twice,
        // 0.02 s apart.
        thisRender.material.color = new Color(10f, 10f, 10f, 10f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1f, 1f, 1f, 1f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(10f, 10f, 10f, 10f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1f, 1f, 1f, 1f);

        yield return 0f;
    }

    void SpriteFlashRed()
    {

        Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
    }

    IEnumerator<float> SpriteFlashRedCo()
    {
        // A random 0.1 to 0.5 s delay means runs started every 0.2 s overlap, giving an uneven red
        // flicker.
        yield return Timing.WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1f, 0.7f, 0.7f, 1f);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1f, 1f, 1f, 1f);
        yield return Timing.WaitForSeconds(0.02f);

        yield return 0f;
    }

    IEnumerator<float> PauseBlock()
    {
        // Sets game time to 1% for the wait, then back to normal speed.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;


        yield return 0f;
    }

    public void EnemyHealth()
    {


        // Checked before death, so a hit that leaves 3 life starts smoking. A hit that goes
        // straight to 0 or below skips it, since it needs life above 0.
        EnemyLowHealth();

        // Life of 0.2 or less counts as dead; for example, 0.1 left after a hit still explodes.
        if (enemyLife <= 0.2f)
        {
            Timing.RunCoroutine(BossExplode().CancelWith(gameObject));
        }
    }

    void DestroyParts()
    {
        // Each side is ended only if it was found and is still active, so sides already gone are
        // skipped.
        if (bossSideUpRef != null && bossSideUpRef.activeInHierarchy)
        {
            bossSideUpRef.GetComponent<BossCommonTrigger>().KillThis();
        }

        if (bossSideDownRef != null && bossSideDownRef.activeInHierarchy)
        {
            bossSideDownRef.GetComponent<BossCommonTrigger>().KillThis();
        }

        if (bossSideOutRef != null && bossSideOutRef.activeInHierarchy)
        {
            bossSideOutRef.GetComponent<BossCommonTrigger>().KillThis();
        }
    }

    void EnemyFire()
    {

        // The int Range gives 0, 1 or 2, so each check has a one in three chance to fire.
        int RandomChance = UnityEngine.Random.Range(0, 3);

        if (canAttack && RandomChance == 1)
        {
            Timing.RunCoroutine(EnemyCeeFire().CancelWith(gameObject));
        }
    }

    IEnumerator<float> EnemyCeeFire()
    {
        // Blocks further fire checks for the full 0.6 s charge plus 2.4 s wait.
        canAttack = false;
        MasterAudio.PlaySound("Charge");

        // The charge spawns 0.6 units left of the body and is parented to it, so it follows the
        // lunge.
        GameObject greenChargeRef = GreenCharge.Spawn(new Vector3(gameObject.transform.position.x - 0.6f,
                                                                    gameObject.transform.position.y,
                                                                    gameObject.transform.position.z),
                                                                    Quaternion.Euler(0, 0, 0));

        greenChargeRef.transform.SetParent(gameObject.transform);

        yield return Timing.WaitForSeconds(0.6f);

        // The wall fire spawns 1 unit left and is not parented, so it stays where it was spawned.
        WallFire.Spawn(new Vector3(gameObject.transform.position.x - 1,
                                                                gameObject.transform.position.y,
                                                                gameObject.transform.position.z),
                                                                Quaternion.Euler(0, 0, 0));





        enemyCeeFireSequence = DOTween.Sequence();

        // Lunges to local x 1.5 in 0.2 s with an OutExpo ease, then drifts back to local x 0 in
        // 0.5 s, so the body always returns to x 0 within its parent.
        enemyCeeFireSequence.Append(transform.DOLocalMoveX(1.5f, 0.2f).SetEase(Ease.OutExpo)).Append(transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.Linear));


        yield return Timing.WaitForSeconds(2.4f);


        canAttack = true;
    }



    /// <summary>
    /// This runs on the first qualifying hit below 5 life; the SpriteFlashRed repeat marks it done
    /// until OnDisable cancels it.
    /// </summary>
    void EnemyLowHealth()
    {
        // IsInvoking keeps the smoke, sound, gravity and layer change from repeating on later
        // hits.
        if (enemyLife <= 5f && enemyLife > 0f && !IsInvoking("SpriteFlashRed"))
        {
            // Leaves the foes' layer, and with gravity on the damaged body starts to drop.
            gameObject.layer = 0;
            InvokeRepeating("SpriteFlashRed", 0f, 0.2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            MasterAudio.PlaySound("Smoking");
            thisRigid.useGravity = true;

        }
    }

    IEnumerator<float> Go()
    {


        // Counts from 1 to 0 at speed per second; at 60 frames per second with speed 0.5 it takes
        // about 120 frames. The last step may overshoot below 0, so the value is then set to
        // exactly 0.
        float pcg = 1f;

        while (pcg > 0f)
        {
            pcg -= speed * Time.deltaTime;
            SetValue(pcg);

            yield return Timing.WaitForOneFrame;
        }

        pcg = 0f;

        SetValue(pcg);
    }

    void SetValue(float v)
    {
        foreach (ShaderValue defVal in values)
        {
            // For example, factor 2 at progress 0.5 sets the keyword to 1.
            mat.SetFloat(defVal.keyword, v * defVal.factor);
        }
    }

    IEnumerator<float> BossExplode()
    {
        // The collider goes off first so no later bullet can start a second death.
        thisColider.enabled = false;

        // Forces life to 0, so the bar shows empty even if the killing hit left up to 0.2.
        enemyLife = 0;
        enemyCeeFireSequence.Kill();
        DestroyParts();
        CancelInvoke("EnemyFire");
        // These flashes and small explosions keep repeating through the whole fall until OnDisable
        // cancels them.
        InvokeRepeating("DyingFlash", 0f, 0.2f);
        InvokeRepeating("SpawnExplosionFlash", 0f, 0.35f);

        GameObject ExplosionBurstRef = ExplosionBurst.Spawn(new Vector3(gameObject.transform.position.x,
                                                                            gameObject.transform.position.y,
                                                                            gameObject.transform.position.z),
                                                                            Quaternion.Euler(0, 0, 0));

        ExplosionBurstRef.transform.SetParent(gameObject.transform);

        // Shakes only on y by 0.1 for 2 s with 30 vibrations and 50 randomness.
        transform.DOShakePosition(2f, new Vector3(0f, 0.1f, 0f), 30, 50f, false, false);

        yield return Timing.WaitForSeconds(1.5f);

        //Start falling
        Sequence enemyFallSequence = DOTween.Sequence();
        // Moves 3 right and 5 down over 2 s while turning to -45 degrees on z. Both SetEase calls
        // set InQuint on the whole sequence.
        enemyFallSequence.Append(transform.DOMove(new Vector3(transform.position.x + 3f, transform.position.y - 5f, transform.position.z), 2f)).SetEase(Ease.InQuint).Join(transform.DORotate(new Vector3(0f, 0f, -45f), 2f)).SetEase(Ease.InQuint);


        // Waits 1.8 s, so the body is removed just before the 2 s fall ends.
        yield return Timing.WaitForSeconds(1.8f);

        // Smoke and burst are detached before DestroyThis recycles the children, so they stay in
        // the scene where the body was.
        SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0f;
        SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
        SmokeFXChild.transform.parent = null;
        ExplosionBurstRef.transform.parent = null;
        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x,
                                                                        transform.position.y,
                                                                        -0.5f),
                                                                        Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        // Drops 24 pickups in all: 3 each of BigLife, BigFuel and BigCoin, and 5 each of Fuel,
        // Life and Coin, all at z -0.5.
        SpawnPickUp();

        DestroyThis();
        MasterAudio.PlaySound("Short Explosion");

        MasterAudio.StopAllOfSound("Smoking");

    }
    void DestroyThis()
    {
        // Recycles every remaining child, such as charge effects, then tells the parent, empties
        // the bar and recycles this body.
        if (gameObject.transform.childCount > 0)
        {

            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                gameObject.transform.GetChild(i).Recycle();
            }
        }

        bossParent.GetComponent<BossParent>().InvokeDestroyThis();
        bossHealthScript.ZeroBar();
        gameObject.Recycle();
    }

    void DyingFlash()
    {

        Timing.RunCoroutine(DyingFlashCo().CancelWith(gameObject));
    }

    IEnumerator<float> DyingFlashCo()
    {
        // The int Range gives 1 or 2, so each flash has an even chance of white or red.
        if (UnityEngine.Random.Range(1, 3) == 1)
        {
            thisRender.material.color = new Color(10f, 10f, 10f, 10f);
            yield return Timing.WaitForSeconds(0.05f);
            thisRender.material.color = new Color(1f, 1f, 1f, 1f);

        }
        else
        {
            thisRender.material.color = new Color(1f, 0.7f, 0.7f, 1f);
            yield return Timing.WaitForSeconds(0.05f);
            thisRender.material.color = new Color(1f, 1f, 1f, 1f);
        }
        yield return 0f;
    }

    void SpawnExplosionFlash()
    {
        // Each flash lands within 1 unit of the body on x and y, 0.2 closer on z, at a scale
        // between 0.06 and 0.1.
        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(gameObject.transform.position.x + UnityEngine.Random.Range(-1f, 1f),
                                                                            gameObject.transform.position.y + UnityEngine.Random.Range(-1f, 1f),
                                                                            gameObject.transform.position.z - 0.2f),
                                                                            Quaternion.Euler(0, 0, 0));

        ExplosionFlashRef.transform.localScale = new Vector3(0.08f + UnityEngine.Random.Range(-0.02f, 0.02f),
                                                                0.08f + UnityEngine.Random.Range(-0.02f, 0.02f),
                                                                1);
    }

    void SpawnPickUp()
    {
        for (int i = 1; i <= 3; i++)
        {
            BigLife.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
            BigFuel.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }

        for (int i = 1; i <= 3; i++)
        {
            BigCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }

        for (int i = 1; i <= 5; i++)
        {
            Fuel.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
            Life.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
            Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }


    }

}
