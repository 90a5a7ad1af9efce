/*
 * Drives a needle trap that stabs out on a loop, takes damage from bullets and meteors, and bursts
 * into debris and pickups when destroyed. Awake caches the parent object, the parent's first child
 * with its sprite and Animator, and the tip collider under this object. OnEnable then resets
 * health, scale and position, and starts the looping attack tween and a two-second off-screen
 * check. Hit handlers subtract from platformLife and then call TileHealth, which at zero or below
 * kills the tween, plays effects and recycles the parent. OnDisable stops the off-screen check.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NeedleTrap : MonoBehaviour
{
    /// <summary>
    /// Health starts each activation at 2.7; a hit that brings it to 0 or below destroys the trap.
    /// </summary>
    public float platformLife;
    private GameObject cam;
    private GameData gameDataRef;
    public GameObject Coin;
    public GameObject BigCoin;
    public GameObject Life;
    public GameObject BigLife;
    public GameObject Fuel;
    public GameObject BigFuel;
    private SpriteRenderer needleRender;
    private SpriteRenderer thisParentRender;
    private Animator thisAnimator;
    public Material AtlasMaterial;
    private Sequence needleSequence;
    public GameObject TileDestroyed;
    private BoxCollider needleTipCollider;
    private GameObject needleSprite;
    private GameObject thisParent;
    public GameObject TrapSmallBody;
    public GameObject TrapBigBody;
    public GameObject TrapOrangeBody;

    void Awake()
    {

        cam = GameObject.Find("Main Camera");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        // The needle sprite is the parent's first child, and it also carries the Animator cached
        // below.
        needleSprite = transform.parent.GetChild(0).gameObject;
        thisParent = transform.parent.gameObject;
        needleRender = needleSprite.GetComponent<SpriteRenderer>();
        needleTipCollider = transform.GetChild(0).GetComponent<BoxCollider>();
        thisParentRender = thisParent.GetComponent<SpriteRenderer>();
        thisAnimator = thisParent.transform.GetChild(0).GetComponent<Animator>();
    }

    private void OnEnable()
    {
        platformLife = 2.7f;
        needleSprite.transform.localPosition = new Vector3(0f, 1.375f, 0);
        // A zero x scale hides the extending part until the attack tween grows it.
        transform.localScale = new Vector3(0, 1, 1);
        transform.localPosition = new Vector3(0, -0.37f, 0);

        // This check runs every 2 s after a 2 s delay. CancelInvoke in OnDisable removes it, so
        // each enable starts with a single schedule.
        InvokeRepeating("DestroyOutofScreen", 2f, 2f);
        thisAnimator.Play("Needle Trap", -1, 0f);
        NeedleAttack();
    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    private void NeedleAttack()
    {
        // One loop lasts 1.5 s. The collider switches on at 0, the needle stabs out to 2.85 wide
        // by 0.2 and the sound plays. It holds until 0.7, then retracts until 1.2, with the
        // collider switched off at 1.0 mid-retract, and rests until 1.5. SetLoops(-1) repeats this
        // until Kill.
        needleSequence = DOTween.Sequence().SetLoops(-1)
            .AppendCallback(() => { needleTipCollider.enabled = true; })
            .Append(transform.DOScale(new Vector3(2.85f, 1, 1), 0.2f).SetEase(Ease.OutElastic))
            .AppendCallback(() => { MasterAudio.PlaySound("Needle Attack"); })
            .AppendInterval(0.5f)
            .Append(transform.DOScale(new Vector3(0, 1, 1), 0.5f).SetEase(Ease.InOutBounce))
            .InsertCallback(1f, () => { needleTipCollider.enabled = false; })
            .AppendInterval(0.3f);

        
    }

    public void TileHealth()
    {
        if (platformLife <= 0)
        {
            // The sequence loops forever, so it is killed here; a new one is built on the next
            // OnEnable.
            needleSequence.Kill();
            needleRender.material.color = new Color(10, 10, 10, 10);
            thisParentRender.material.color = new Color(1, 1, 1, 1);
            MasterAudio.PlaySound("Very Short Explosion");
            TileDestroyed.Spawn(thisParent.transform.position, Quaternion.Euler(0, 0, 0));
            // Color changes through .material use a per-renderer instance; assigning AtlasMaterial
            // puts the shared material back.
            needleRender.material = AtlasMaterial;
            PartsExploded();
            thisParent.Recycle();
        }
    }

    void OnTriggerEnter(Collider other)
    {

        // Only tags containing "Bullet" count. The hero tags scale HeroAttack by the number in the
        // tag: with HeroAttack 1, BulletHero2.5 deals 2.5 and leaves 0.2 of the starting 2.7.
        if (other.tag.Contains("Bullet"))
        {
            if (other.CompareTag("BulletHero1.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                platformLife -= gameDataRef.HeroAttack;
            }

            else if (other.CompareTag("BulletHero1.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                platformLife -= gameDataRef.HeroAttack * 1.5f;
            }

            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                platformLife -= gameDataRef.HeroAttack * 2f;
            }

            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                platformLife -= gameDataRef.HeroAttack * 2.5f;
            }

            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                platformLife -= gameDataRef.HeroAttack * 3f;
            }

            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                platformLife -= 1;
            }

            else if (other.CompareTag("BulletDash"))
            {
                // A dash hit slows time through PauseBlock and deals 5 now; PauseBlock takes
                // another 5 after its pause.
                Timing.RunCoroutine(PauseBlock());
                platformLife -= 5;
            }

            else
            {
                // Any other bullet tag costs 1, with no flash or sound.
                platformLife -= 1;
            }

            TileHealth();

        }
    }

    void OnCollisionEnter(Collision other)
    {

        // 20 damage outweighs the full 2.7, so one meteor destroys a freshly enabled trap.
        if (other.collider.CompareTag("Meteor"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            platformLife -= 20;
            TileHealth();
        }
    }


    IEnumerator<float> PauseBlock()
    {
        // The game drops to 1% speed for a brief pause, then normal speed is restored.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;
        platformLife -= 5;
        yield return 0f;
    }

    IEnumerator<float> SpriteFlash()
    {
        // Color values above 1 overbrighten the tint, which alternates between bright and normal
        // in 0.02 s steps.
        needleRender.material.color = new Color(10, 10, 10, 10);
        thisParentRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);
        needleRender.material.color = new Color(1, 1, 1, 1);
        thisParentRender.material.color = new Color(1, 1, 1, 1);

        yield return Timing.WaitForSeconds(0.02f);
        needleRender.material.color = new Color(10, 10, 10, 10);
        thisParentRender.material.color = new Color(10, 10, 10, 10);

        yield return Timing.WaitForSeconds(0.02f);
        needleRender.material.color = new Color(1, 1, 1, 1);
        needleRender.material.color = new Color(1, 1, 1, 1);
        // Restoring the shared AtlasMaterial ends the per-renderer instances that the tint changes
        // created.
        needleRender.material = AtlasMaterial;
        thisParentRender.material = AtlasMaterial;

        yield return 0f;

    }
    private void PartsExploded()
    {
        int forceRange = 200;
        int forceHeight = 300;
        int angleRandom;
        if (Random.Range(0, 2) == 1)
            angleRandom = Random.Range(-1, 2) * 90;
        else
            angleRandom = Random.Range(0, 2) * 180;

        // Three pieces spawn at the trap, with rotations in steps of 90 or 180 degrees.
        var bodyPart1 = TrapSmallBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z),
            Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));
        var bodyPart2 = TrapBigBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z),
            Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));
        var bodyPart3 = TrapSmallBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z),
            Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));

        // Int Random.Range gives an x force from -200 to 199. The y range has equal bounds, so the
        // vertical force is always 300.
        bodyPart1.GetComponent<Rigidbody>().AddForce(
                Random.Range(-1 * forceRange, forceRange),
                Random.Range(forceHeight, forceHeight),
                0);
        bodyPart2.GetComponent<Rigidbody>().AddForce(
                Random.Range(-1 * forceRange, forceRange),
                Random.Range(forceHeight, forceHeight),
                0);
        bodyPart3.GetComponent<Rigidbody>().AddForce(
                Random.Range(-1 * forceRange, forceRange),
                Random.Range(forceHeight, forceHeight),
                0);


        // Two coins spawn every time, at z -0.5 like the pickups.
        for (int i = 1; i <= 2; i++)
        {
            Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }

        SpawnPickUp();
    }
    /// <summary>
    /// More than 10 units left of or below the camera counts as off screen, and the trap is then
    /// recycled without debris or pickups.
    /// </summary>
    void DestroyOutofScreen()
    {
        if (transform.position.x < cam.transform.position.x - 10 || transform.position.y < cam.transform.position.y - 10)
        {
            needleSequence.Kill();
            thisParent.Recycle();
        }
    }

    void SpawnPickUp()
    {
        // There is a 1 in 4 chance of any pickup. Then 1 to 3 pickups spawn, each life or fuel at
        // even odds, and each has 1 in 19 odds of being the big version.
        if (UnityEngine.Random.Range(1, 5) == 1)
        {
            int PickUpCount = UnityEngine.Random.Range(1, 4);

            for (int i = 1; i <= PickUpCount; i++)
            {

                if (UnityEngine.Random.Range(1, 3) == 1)
                {
                    if (UnityEngine.Random.Range(1, 20) == 1)
                    {
                        BigLife.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
                    }
                    else
                    {
                        Life.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
                    }

                }
                else
                {
                    if (UnityEngine.Random.Range(1, 20) == 1)
                    {
                        BigFuel.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
                    }
                    else
                    {
                        Fuel.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
                    }
                }
            }
            
        }
    }

}
