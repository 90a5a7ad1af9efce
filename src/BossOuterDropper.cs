/*
 * Controls a dropper enemy that orbits its local origin, fires from the bottom of the orbit and
 * takes damage from bullets. OnEnable resets the pooled state, starts a shader fade through Go and
 * drives the orbit with Round every 0.01 s; after 3 s it becomes hittable and armed. Round calls
 * EnemyFire, which pauses the orbit for a recoil and spawns OutDropperFire. Each bullet hit lowers
 * enemyLife and calls EnemyHealth: at 4 or less the dropper smokes and falls, and at 0 it
 * explodes, drops pickups and is recycled.
 */
using System.Collections;
using MovementEffects;
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using DG.Tweening;

public class BossOuterDropper : MonoBehaviour
{
    private GameObject cam;
    private GameData gameDataRef;
    private Rigidbody thisRigid;
    private BoxCollider thisColider;
    private GameObject heroRef;
    private HeroControl heroControlRef;
    private ParticleCustom particleCustomRef;
    private GameObject gameManagerRef;
    public List<ShaderValue> values;
    float duration, speed;
    Material mat;
    private SpriteRenderer thisRender;

    public GameObject Coin;
    public GameObject BigCoin;
    public GameObject Life;
    public GameObject BigLife;
    public GameObject Fuel;
    public GameObject BigFuel;
    public GameObject SmokeFX;
    public GameObject ExplosionFlash;
    private GameObject SmokeFXChild;
    public GameObject ExplosionBlast;

    public bool canAttack;
    Sequence outerDropperFireSequence;
    public GameObject FireSpark, OutDropperFire;

    private float timeCounter = 0;
    public float rotSpeed;
    public float width;
    public float height;
    public GameObject SlashParticle;
    public float enemyLife;


    void Awake()
    {

        gameManagerRef = GameObject.Find("GameManager");
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRender = GetComponent<SpriteRenderer>();
        mat = thisRender.material;
        thisRigid = GetComponent<Rigidbody>();
        thisColider = GetComponent<BoxCollider>();
        heroControlRef = heroRef.GetComponent<HeroControl>();
        particleCustomRef = GetComponent<ParticleCustom>();

    }

    void OnEnable()
    {
        // Go counts from 1 down to 0 at speed = 1/duration, so the fade takes 2 s.
        duration = 2f;
        speed = 1 / duration;
        thisColider.enabled = false;
        // A pooled dropper may come back armed, falling and on layer 0 from its last life; 13 is
        // the foes' layer, as in EnemyDrone.
        canAttack = false;
        thisRigid.useGravity = false;
        gameObject.layer = 13;
        timeCounter = 0f;
        rotSpeed = Mathf.PI;
        width = 3f;
        height = 3f;
        // The smoke child is detached at death, so a reused dropper has no children and gets a
        // fresh one; a child already present is kept.
        if (transform.childCount == 0)
        {
            SmokeFXChild = SmokeFX.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0f, 0f, 0f));
            SmokeFXChild.transform.SetParent(gameObject.transform);
            SmokeFXChild = gameObject.transform.GetChild(0).gameObject;
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1f;
        }

        enemyLife = 12;
        Timing.RunCoroutine(Go().CancelWith(gameObject));
        // The two 3 s Invokes give a grace period before the dropper can be hit or can fire.
        InvokeRepeating("Round", 0, .01f);
        Invoke("ActivateFire", 3f);
        Invoke("ActivateCollider", 3f);
    }

    void ActivateCollider()
    {
        thisColider.enabled = true;
    }
    void ActivateFire()
    {
        canAttack = true;
    }
    /// <summary>
    /// Steps the orbit by π/100 per call, so 200 calls make one lap of radius 3 in the local y–z
    /// plane, with x written to z. The brightness term maps z=3 to about 0.5 and z=-3 to about 1.5.
    /// </summary>
    void Round()
    {
        timeCounter = timeCounter + 1;
        float x = Mathf.Cos(timeCounter * rotSpeed / 100) * width;
        float y = Mathf.Sin(timeCounter * rotSpeed / 100) * height;
        transform.localPosition = new Vector3(0f, y, x);
        // An exact float test for the bottom of the orbit, where sin is -1: angle 3π/2, at
        // timeCounter 150, 350 and so on.
        if (transform.localPosition.y == (-1f) * height)
        {
            EnemyFire();
        }
        thisRender.color = Color.HSVToRGB(0, 0, -.1667f * x + 1f);
    }
    void OnDisable()
    {
        CancelInvoke("Round");
        CancelInvoke("SpriteFlashRed");
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag.Contains("Bullet"))
        {
            if (other.CompareTag("BulletHero1.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                // Damage scales with the tag. With HeroAttack 2, a BulletHero1.5 hit deals 3, so
                // life goes from 12 to 9.
                enemyLife = enemyLife - gameDataRef.HeroAttack;
            }
            else if (other.CompareTag("BulletHero1.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 1.5f;
            }
            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2f;
            }
            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2.5f;
            }
            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 3f;
            }
            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife--;
            }
            else if (other.CompareTag("BulletDash"))
            {
                // A dash only causes hit-stop, with no damage and no flash, though EnemyHealth
                // still runs below.
                Timing.RunCoroutine(PauseBlock());
            }
            else
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife--;
            }
            EnemyHealth();
        }
    }
    void OnCollisionEnter(Collision other)
    {
    }

    IEnumerator<float> SpriteFlash()
    {
        // Colour values above 1 give an overbright flash, shown twice 0.02 s apart.
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(.02f);

        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return 0;
    }
    void SpriteFlashRed()
    {
        Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
    }
    IEnumerator<float> SpriteFlashRedCo()
    {
        // The random delay of 0.1–0.5 s staggers the red flickers that EnemyLowHealth starts every
        // 0.2 s.
        yield return Timing.WaitForSeconds(Random.Range(.1f, .5f));
        thisRender.material.color = new Color(1, .7f, .7f, 1);
        yield return Timing.WaitForSeconds(.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(.02f);
        yield return 0;
    }
    /// <summary>
    /// Hit-stop only; unlike the shot classes, this one does not recycle the object.
    /// </summary>
    IEnumerator<float> PauseBlock()
    {
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(2F / 4000);
        Time.timeScale = 1f;
        yield return 0;
    }

    public void EnemyHealth()
    {
        EnemyLowHealth();
        if (enemyLife <= 0)
        {
            thisColider.enabled = false;
            outerDropperFireSequence.Kill();
            // The effects spawn at the smoke child's position, read before the child is detached.
            ExplosionBlast.Spawn(SmokeFXChild.transform.position, Quaternion.Euler(0f, 0f, 0f));
            GameObject ExplosionFlashRef = ExplosionFlash.Spawn(SmokeFXChild.transform.position, Quaternion.Euler(0f, 0f, 0f));
            ExplosionFlashRef.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0f;
            SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
            // Detaching lets the trail fade on its own and keeps DestroyThis from recycling it
            // with the other children.
            SmokeFXChild.transform.parent = null;
            SpawnPickUp();
            DestroyThis();
            MasterAudio.PlaySound("Short Explosion");
            MasterAudio.StopAllOfSound("Smoking");
        }
    }

    void EnemyFire()
    {
        // Unity's int Random.Range excludes the upper bound, so fireChance is 1 on each call and
        // only canAttack decides.
        int fireChance = UnityEngine.Random.Range(1, 2);
        if (canAttack && fireChance == 1)
            Timing.RunCoroutine(EnemyDropperFire().CancelWith(gameObject));
    }
    IEnumerator<float> EnemyDropperFire()
    {
        canAttack = false;
        // Stopping Round freezes the orbit at the bottom. Round later resumes from the same
        // timeCounter, so the next shot comes one full lap (200 calls) later.
        CancelInvoke("Round");
        yield return Timing.WaitForSeconds(.3f);
        OutDropperFire.Spawn(new Vector3(transform.position.x + .2f, transform.position.y - .2f, transform.position.z), Quaternion.Euler(0f, 0f, transform.rotation.eulerAngles.z));

        FireSpark.Spawn(new Vector3(transform.position.x + .2f, transform.position.y - .2f, transform.position.z), Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 90)));

        outerDropperFireSequence = DOTween.Sequence();
        // Recoil: local x kicks to 1 in 0.2 s and back to 0 in 0.2 s, and the 0.6 s wait outlasts
        // it. The sequence is stored so that death can kill it.
        outerDropperFireSequence.Append(transform.DOLocalMoveX(1f, .2f)
                .SetEase(Ease.OutExpo)).
                Append(transform.DOLocalMoveX(0f, .2f).SetEase(Ease.Linear));
        yield return Timing.WaitForSeconds(.6f);
        canAttack = true;
        InvokeRepeating("Round", 0, .01f);
    }
    void EnemyLowHealth()
    {
        // Runs on every hit while life is in (0, 4]. It drops the dropper to layer 0 and starts
        // the red flicker, the smoke and gravity, so it falls.
        if (enemyLife <= 4 && enemyLife > 0)
        {
            gameObject.layer = 0;
            InvokeRepeating("SpriteFlashRed", 0f, .2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
            MasterAudio.PlaySound("Smoking");
            thisRigid.useGravity = true;
        }
    }
    IEnumerator<float> Go()
    {
        float pcg = 1;
        while (pcg > 0)
        {
            pcg -= speed * Time.deltaTime;
            SetValue(pcg);
            yield return Timing.WaitForOneFrame;
        }
        // The loop can step below 0, so the final value is set to exactly 0.
        pcg = 0;
        SetValue(pcg);
    }

    void SetValue(float v)
    {
        // Each ShaderValue pairs a material float keyword with a factor; for example, factor 2 at
        // v=0.5 writes 1.
        foreach (ShaderValue s in values)
        {
            mat.SetFloat(s.keyword, v * s.factor);
        }
    }

    void DestroyThis()
    {

        if (gameObject.transform.childCount > 0)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                gameObject.transform.GetChild(i).Recycle();
            }
        }
        gameObject.Recycle();
    }

    void SpawnPickUp()
    {
        // Three passes spawn nine pickups, three each of fuel, life and coin, at z -0.5.
        for (int i = 1; i <= 3; i++)
        {
            Fuel.Spawn(new Vector3(transform.position.x, transform.position.y, -.5f), Quaternion.Euler(0f, 0f, 0f));
            Life.Spawn(new Vector3(transform.position.x, transform.position.y, -.5f), Quaternion.Euler(0f, 0f, 0f));
            Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -.5f), Quaternion.Euler(0f, 0f, 0f));
        }
    }
}
