/*
 * Runs one pooled boss body part: it fades in through shader values, takes damage from hero
 * bullets, fires an aimed laser, and then smokes, falls and explodes. OnEnable resets its state
 * and schedules delayed steps by name: finding the sibling parts, turning on the health bar,
 * enabling the collider and firing. OnTriggerEnter lowers enemyLife and calls EnemyHealth. That
 * starts the low-health effects at 5 or below and BossExplode at 0.2 or below. BossExplode stops
 * the attack, kills the side parts, drops pickups, tells the parent and recycles this object.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class BossBodyRectangle : MonoBehaviour
{
    #region Variables

    // STATS VARIABLES
    private bool canUpdateHealthBar = false;
    public GameObject bossHealthBar;
    /// <summary>
    /// Cached from the "Boss Health" object in Awake; Update feeds it enemyLife against fullLife.
    /// </summary>
    private BossHealth bossHealthScript;

    private GameObject cam;
    private GameData gameDataRef;
    private Rigidbody thisRigid;

    private GameObject heroRef;
    private BoxCollider thisColider;
    private HeroControl heroControlRef;
    private ParticleCustom particleCustomRef;
    private GameObject gameManagerRef;

    private SpriteRenderer thisRender;
    /// <summary>
    /// Shader properties driven by SetValue; each entry's keyword gets the fade value times its
    /// factor.
    /// </summary>
    public List<ShaderValue> values;

    private float duration;
    private Material mat;
    /// <summary>
    /// Fade rate per second, set in OnEnable as 1 / duration, so a 2 s duration gives 0.5.
    /// </summary>
    private float speed;

    public GameObject Coin;
    public GameObject BigCoin;
    public GameObject Life;
    public GameObject BigLife;
    public GameObject Fuel;
    public GameObject BigFuel;
    public GameObject SmokeFX;
    public GameObject ExplosionFlash;
    private GameObject SmokeFXChild;
    public GameObject ExplosionBurst;
    /// <summary>
    /// Cleared by EnemyRectangleLaser while a shot is running and set again at its end, so
    /// EnemyFire never starts overlapping lasers.
    /// </summary>
    private bool canAttack;

    // my body parts
    public GameObject bossSideUpRef;
    public GameObject bossSideDownRef;
    public GameObject bossSideOutRef;
    public GameObject bossParent;
    public GameObject WhiteRight;
    public GameObject Laser;

    private float toHeroRotation;

    /// <summary>
    /// Reassigned for each phase of the laser; BossExplode kills whichever phase is current.
    /// </summary>
    private Sequence enemyRetangleLaserAttackSequence;
    private Sequence enemtRetangleLaserAimFlash;
    private Sequence enemyExploding;

    public GameObject SlashParticle;

    public float fullLife;
    /// <summary>
    /// Reset to 20 in OnEnable, which replaces any value set in the Inspector; fullLife keeps the
    /// starting amount for the health bar ratio.
    /// </summary>
    public float enemyLife;

    #endregion Variables

    #region Main

    /// <summary>
    /// Looks up scene objects by name, so "Boss Health", "GameManager", "Main Camera" and "Hero"
    /// must exist when the body is created.
    /// </summary>
    private void Awake()
    {
        #region Get objects

        bossHealthBar = GameObject.Find("Boss Health");
        bossHealthScript = bossHealthBar.GetComponent<BossHealth>();
        gameManagerRef = GameObject.Find("GameManager");
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        #endregion Get objects

        #region Find the Components

        thisRender = GetComponent<SpriteRenderer>();
        // Reading .material gives this renderer its own material instance, so the fade and colour
        // flashes affect only this body.
        mat = thisRender.material;
        thisRigid = GetComponent<Rigidbody>();
        thisColider = GetComponent<BoxCollider>();
        heroControlRef = heroRef.GetComponent<HeroControl>();
        particleCustomRef = GetComponent<ParticleCustom>();

        #endregion
    }

    /// <summary>
    /// Runs on each reuse from the pool, so every per-life value is set again here. The collider
    /// stays off for the first 3 s. GetParts runs at 0.1 s, the health bar starts at 1 s, and
    /// firing starts at 3 s, repeating every 0.3 s.
    /// </summary>
    private void OnEnable()
    {
        #region Default Position
        duration = 2.0f;
        speed = 1f / duration;
        canAttack = true;
        #endregion

        canUpdateHealthBar = false;
        thisColider.enabled = false;
        // A pooled body may come back falling and on layer 0 from its last life; 13 is the foes'
        // layer, as in EnemyDrone.
        thisRigid.useGravity = false;
        gameObject.layer = 13;

        // The smoke trail is spawned and parented only when the body has no children, so a body
        // that still holds its smoke keeps it. Child 0 is then that smoke. Its emission stays off
        // until EnemyLowHealth turns it on.
        if (this.transform.childCount == 0)
        {
            var smoke = ObjectPoolExtensions.Spawn(SmokeFX, new Vector3(this.gameObject.transform.position.x,
                this.gameObject.transform.position.y,
                this.gameObject.transform.position.z),
                Quaternion.Euler(0, 0, 0));
            smoke.transform.SetParent(this.gameObject.transform);
            SmokeFXChild = this.gameObject.transform.GetChild(0).gameObject;
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1.0f;
        }

        enemyLife = 20f;
        fullLife = enemyLife;
        // Starts the shader fade; CancelWith stops it if this object goes away.
        Timing.RunCoroutine(Go().CancelWith(gameObject));

        Invoke("GetParts", 0.1f);
        InvokeRepeating("EnemyFire", 3, .3f);
        Invoke("ActivateCollider", 3f);

        Invoke("StartUpdateHealthBar", 1f);
    }

    private void Update()
    {
        if (canUpdateHealthBar)
        {
            bossHealthScript.UpdateBar(enemyLife, fullLife);
        }
    }

    private void ActivateCollider()
    {
        thisColider.enabled = true;
    }

    private void StartUpdateHealthBar()
    {
        canUpdateHealthBar = true;
    }

    /// <summary>
    /// Takes the parent as bossParent and the parent's children 1, 2 and 3 as the side parts that
    /// DestroyParts later kills.
    /// </summary>
    private void GetParts()
    {
        #region Setting everything

        bossParent = this.gameObject.transform.parent.gameObject;
        bossSideUpRef = transform.parent.GetChild(1).gameObject;
        bossSideDownRef = transform.parent.GetChild(2).gameObject;
        bossSideOutRef = transform.parent.GetChild(3).gameObject;
        #endregion
    }

    /// <summary>
    /// Cancels the named repeats that OnEnable, EnemyLowHealth and BossExplode start, so a recycled
    /// body carries none of them into its next life.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("EnemyFire");
        CancelInvoke("SpriteFlashRed");
        CancelInvoke("DyingFlash");
        CancelInvoke("SpawnExplosionFlash");
        MasterAudio.FadeOutAllOfSound("Boss Laser Charge", .2f);
    }

    #endregion Main

    #region ColliderFunctions

    private void OnTriggerEnter(Collider other)
    {
        #region Hero Bullet Triggers

        // Only tags containing "Bullet" count. The numbered hero tags scale HeroAttack by their
        // multiplier: with HeroAttack 2, a "BulletHero2.5" hit removes 5. Follow, common and any
        // other bullet remove 1.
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
                enemyLife -= (gameDataRef.HeroAttack * 1.5f);
            }
            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= (gameDataRef.HeroAttack * 2.0f);
            }
            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= (gameDataRef.HeroAttack * 2.5f);
            }
            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= (gameDataRef.HeroAttack * 3.0f);
            }
            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
            }
            else if (other.CompareTag("BulletDash"))
            {
                // A dash hit does no damage and only slows time briefly; EnemyHealth still runs
                // below.
                Timing.RunCoroutine(PauseBlock());
            }
            else
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
            }
            EnemyHealth();
        }
        #endregion
    }

    private void OnCollisionEnter(Collision other)
    {
    }

    IEnumerator<float> SpriteFlash()
    {
        // Channels above 1 push the sprite past full brightness, giving a white flash before it
        // returns to normal.
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return 0f;
    }

    private void SpriteFlashRed()
    {
        Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
    }

    IEnumerator<float> SpriteFlashRedCo()
    {
        // The random 0.1–0.5 s delay, with repeats every 0.2 s from EnemyLowHealth, makes the red
        // flashes irregular and lets them overlap.
        yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(.02f);
        yield return 0f;
    }

    IEnumerator<float> PauseBlock()
    {
        // Drops the time scale to 0.01 for a short moment as a hit-stop, then sets it back to 1.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;
        yield return 0f;
    }

    #endregion ColliderFunctions

    #region Functions

    #region Enemy Health
    /// <summary>
    /// Called after every bullet hit and by BossCommonTrigger-style kills. Life at or below 0.2,
    /// not exactly 0, counts as dead.
    /// </summary>
    public void EnemyHealth()
    {
        EnemyLowHealth();

        if (enemyLife <= 0.2f)
        {
            Timing.RunCoroutine(BossExplode().CancelWith(gameObject));
        }
    }

    /// <summary>
    /// Each side part is killed only if it was found and is still active in the hierarchy, so parts
    /// already destroyed are skipped.
    /// </summary>
    private void DestroyParts()
    {
        if (bossSideUpRef != null)
        {
            if (bossSideUpRef.activeInHierarchy)
            {
                bossSideUpRef.GetComponent<BossCommonTrigger>().KillThis();
            }
        }

        if (bossSideDownRef != null)
        {
            if (bossSideDownRef.activeInHierarchy)
            {
                bossSideDownRef.GetComponent<BossCommonTrigger>().KillThis();
            }
        }

        if (bossSideOutRef != null)
        {
            if (bossSideOutRef.activeInHierarchy)
            {
                bossSideOutRef.GetComponent<BossCommonTrigger>().KillThis();
            }
        }

    }
    #endregion Enemy Health

    private void EnemyFire()
    {
        // Random.Range with ints excludes the top value, giving 0, 1 or 2. With only 1 firing,
        // each 0.3 s tick has a one-in-three chance to start a laser.
        int decider = Random.Range(0, 3);

        if (canAttack == true)
        {
            if (decider == 1)
            {
                // Tagged "RectangleLaser" so BossExplode can kill this coroutine by name.
                Timing.RunCoroutine(EnemyRectangleLaser().CancelWith(gameObject), "RectangleLaser");
            }
        }
    }

    /// <summary>
    /// A shot takes 3.4 s in all: a 2 s sweep, a 1.2 s aim and a 0.2 s beam. Each wait matches the
    /// length of the tween sequence it follows.
    /// </summary>
    IEnumerator<float> EnemyRectangleLaser()
    {
        canAttack = false;

        GameObject laserAim = ObjectPoolExtensions.Spawn(WhiteRight, new Vector3(gameObject.transform.position.x - 0.8f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
        // A width of 30 and height of 0 keep the aim line invisible until the elastic scale at
        // time 0 grows it to 0.5 during the first sweep.
        laserAim.transform.localScale = new Vector3(30f, 0, 1f);
        laserAim.transform.SetParent(gameObject.transform);
        SpriteRenderer laserAimRender;
        laserAimRender = laserAim.GetComponent<SpriteRenderer>();

        // Loops forever, switching alpha between 0.5 and 0 every 0.01 s for a blinking aim line,
        // until it is killed before the beam fires.
        enemtRetangleLaserAimFlash = DOTween.Sequence().SetLoops(-1);
        enemtRetangleLaserAimFlash.Append(laserAimRender.DOColor(new Color(1, 1, 1, 0.5f), 0.01f));
        enemtRetangleLaserAimFlash.Append(laserAimRender.DOColor(new Color(1, 1, 1, 0), 0.01f));

        MasterAudio.PlaySound("Boss Laser Charge");

        enemyRetangleLaserAttackSequence = DOTween.Sequence();
        // Four 0.5 s swings between 60° and 15° fill the 2 s wait below.
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DORotate(new Vector3(0, 0, 60f), 0.5f).SetEase(Ease.InOutSine));
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DORotate(new Vector3(0, 0, 15f), 0.5f).SetEase(Ease.InOutSine));
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DORotate(new Vector3(0, 0, 60f), 0.5f).SetEase(Ease.InOutSine));
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DORotate(new Vector3(0, 0, 15f), 0.5f).SetEase(Ease.InOutSine));
        enemyRetangleLaserAttackSequence.Insert(0, laserAim.transform.DOScaleY(0.5f, .5f).SetEase(Ease.OutElastic));
        yield return Timing.WaitForSeconds(2f);

        MasterAudio.FadeOutAllOfSound("Boss Laser Charge", .2f);
        // Angle to the hero in degrees from the tangent of the height difference over the width
        // difference. For example, the body at (5, 2) and the hero at (0, 0) gives atan(0.4) ≈
        // 21.8°.
        toHeroRotation = Mathf.Atan((this.transform.position.y - heroRef.transform.position.y) / (this.transform.position.x - heroRef.transform.position.x)) * 180 / 3.142f;

        enemyRetangleLaserAttackSequence = DOTween.Sequence();
        // Turns 0.7 s to the hero angle, holds 0.3 s, then shrinks to zero height in 0.2 s, for
        // 1.2 s in total.
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DORotate(new Vector3(0, 0, toHeroRotation), 0.7f).SetEase(Ease.OutBack));
        enemyRetangleLaserAttackSequence.AppendInterval(0.3f);
        enemyRetangleLaserAttackSequence.Append(laserAim.transform.DOScaleY(0, .2f).SetEase(Ease.OutElastic));
        yield return Timing.WaitForSeconds(1.2f);

        laserAimRender.color = new Color(1, 1, 1, 1);
        enemtRetangleLaserAimFlash.Kill(false);
        ObjectPoolExtensions.Recycle(laserAim);

        // The beam is spawned at the same angle the aim line settled on, so it fires where the aim
        // pointed.
        GameObject laser = ObjectPoolExtensions.Spawn(Laser, new Vector3(gameObject.transform.position.x - 0.7f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, toHeroRotation));

        MasterAudio.PlaySound("Boss Rectangle Laser");

        laser.transform.localScale = new Vector3(30f, 0, 1f);
        laser.transform.SetParent(gameObject.transform);

        enemyRetangleLaserAttackSequence = DOTween.Sequence();
        // The beam grows to full height and back in 0.1 s each, then is recycled once the 0.2 s
        // wait ends.
        enemyRetangleLaserAttackSequence.Append(laser.transform.DOScaleY(1f, .1f).SetEase(Ease.OutElastic));
        enemyRetangleLaserAttackSequence.Append(laser.transform.DOScaleY(0f, .1f).SetEase(Ease.OutElastic));
        yield return Timing.WaitForSeconds(0.2f);
        ObjectPoolExtensions.Recycle(laser);
        canAttack = true;
    }

    private void EnemyLowHealth()
    {
        #region Setting Low Health Stats
        // Below 5 health the boss smokes, flashes red and starts falling under gravity. This runs
        // on the first hit in that range; the SpriteFlashRed repeat marks it done until OnDisable.
        if (enemyLife <= 5f && enemyLife > 0 && !IsInvoking("SpriteFlashRed"))
        {
            // The layer changes with the start of the fall set up below.
            gameObject.layer = 0;
            MasterAudio.FadeOutAllOfSound("Boss Laser Charge", .2f);
            InvokeRepeating("SpriteFlashRed", 0f, 0.2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            MasterAudio.PlaySound("Smoking");
            thisRigid.useGravity = true;
        }
        #endregion Setting Low Health Stats
    }

    /// <summary>
    /// Counts a value from 1 down to 0 at speed per second. At speed 0.5 and 60 fps that is about
    /// 0.0083 per frame, taking about 2 s. It then forces exactly 0, because the last step can go
    /// below zero.
    /// </summary>
    IEnumerator<float> Go()
    {
        float pcg = 1f;
        while (pcg > 0)
        {
            pcg -= speed * Time.deltaTime;
            SetValue(pcg);
            yield return Timing.WaitForOneFrame;
        }
        pcg = 0;
        SetValue(pcg);
    }

    void SetValue(float v)
    {
        foreach (ShaderValue value in values)
        {
            mat.SetFloat(value.keyword, v * value.factor);
        }
    }

    /// <summary>
    /// The first steps disable the collider and set life to 0 so no further hits count. The body
    /// shakes for 2 s. After 1.5 s it starts a 2 s fall, 3 right and 5 down, turning to -45°. After
    /// 1.8 s more it drops pickups and is recycled.
    /// </summary>
    IEnumerator<float> BossExplode()
    {
        thisColider.enabled = false;
        enemyLife = 0;
        // Stop the laser attack and its tweens before the aim and beam objects can be recycled.
        Timing.KillCoroutines("RectangleLaser");
        enemyRetangleLaserAttackSequence.Kill(false);
        enemtRetangleLaserAimFlash.Kill(false);

        DestroyParts();

        CancelInvoke("EnemyFire");
        InvokeRepeating("DyingFlash", 0f, 0.2f);
        InvokeRepeating("SpawnExplosionFlash", 0f, 0.35f);

        var ExplosionBurstRef = ObjectPoolExtensions.Spawn(ExplosionBurst, new Vector3(gameObject.transform.position.x,
            gameObject.transform.position.y,
            gameObject.transform.position.z),
            Quaternion.Euler(0, 0, 0));
        ExplosionBurstRef.transform.SetParent(gameObject.transform);

        // The shake is only vertical: 0.1 units over 2 s, 30 vibrations, 50 randomness.
        transform.DOShakePosition(2f, new Vector3(0f, 0.1f, 0f), 30, 50f, false);

        yield return Timing.WaitForSeconds(1.5f);

        var enemyFallSequence = DOTween.Sequence();
        enemyFallSequence.Append(transform.DOMove(new Vector3(transform.position.x + 3f, transform.position.y - 5f, transform.position.z), 2f)).SetEase(Ease.InQuint);
        enemyFallSequence.Join(transform.DORotate(new Vector3(0, 0, -45), 2f)).SetEase(Ease.InQuint);

        yield return Timing.WaitForSeconds(1.8f);

        // The smoke and burst are unparented before DestroyThis recycles the children, so both
        // stay in the scene after the body is gone.
        SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0f;
        SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
        SmokeFXChild.transform.parent = null;
        ExplosionBurstRef.transform.parent = null;

        var ExplosionFlashRef = ObjectPoolExtensions.Spawn(ExplosionFlash, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

        SpawnPickUp();
        DestroyThis();

        MasterAudio.PlaySound("Short Explosion");
        MasterAudio.StopAllOfSound("Smoking");
    }

    /// <summary>
    /// Recycles every child first, then asks BossParent to run its destroy, empties the boss health
    /// bar, and recycles this object.
    /// </summary>
    private void DestroyThis()
    {
        #region Destroy this gameobject
        if (gameObject.transform.childCount > 0)
        {
            MasterAudio.FadeOutAllOfSound("Boss Laser Charge", .2f);
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                ObjectPoolExtensions.Recycle(gameObject.transform.GetChild(i));
            }
        }

        bossParent.GetComponent<BossParent>().InvokeDestroyThis();

        bossHealthScript.ZeroBar();
        ObjectPoolExtensions.Recycle(gameObject);
        #endregion
    }
    private void DyingFlash()
    {
        Timing.RunCoroutine(DyingFlashCo().CancelWith(gameObject));
    }

    IEnumerator<float> DyingFlashCo()
    {
        // Gives 1 or 2, so each 0.2 s tick picks a white or a red flash with equal chance.
        int decider = Random.Range(1, 3);

        if (decider == 1)
        {
            thisRender.material.color = new Color(10, 10, 10, 10);
            yield return Timing.WaitForSeconds(.05f);
            thisRender.material.color = new Color(1, 1, 1, 1);
        }
        else
        {
            thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
            yield return Timing.WaitForSeconds(.05f);
            thisRender.material.color = new Color(1, 1, 1, 1);
        }

        yield return 0f;
    }

    private void SpawnExplosionFlash()
    {
        // Each flash lands up to 1 unit from the body in x and y, 0.2 in front of it, with a
        // random size from 0.06 to 0.1.
        var ExplosionFlashRef = ObjectPoolExtensions.Spawn(ExplosionFlash, new Vector3(gameObject.transform.position.x + Random.Range(-1f, 1f),
            gameObject.transform.position.y + Random.Range(-1f, 1f),
            gameObject.transform.position.z - 0.2f),
            Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.08f + Random.Range(-0.02f, 0.02f),
            0.08f + Random.Range(-0.02f, 0.02f),
            1.0f);
    }

    /// <summary>
    /// Drops 24 pickups on the body's spot at z -0.5: 3 each of BigLife, BigFuel and BigCoin, and 5
    /// each of Fuel, Life and Coin.
    /// </summary>
    private void SpawnPickUp()
    {
        for (int i = 1; i <= 3; i++)
        {
            ObjectPoolExtensions.Spawn(BigLife, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));

            ObjectPoolExtensions.Spawn(BigFuel, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));
        }

        for (int i = 1; i <= 3; i++)
        {
            ObjectPoolExtensions.Spawn(BigCoin, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));
        }

        for (int i = 1; i <= 5; i++)
        {
            ObjectPoolExtensions.Spawn(Fuel, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));

            ObjectPoolExtensions.Spawn(Life, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));

            ObjectPoolExtensions.Spawn(Coin, new Vector3(transform.position.x,
            transform.position.y, -0.5f),
            Quaternion.Euler(0, 0, 0));

        }
    }
    #endregion Functions
}
