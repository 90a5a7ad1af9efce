/*
 * Runs a pooled fire-cannon trap that shoots a leftward flame when the hero is between 3 and 6
 * units to its left, and an upward flame once the hero is within 3. It takes damage from
 * bullet-tagged triggers and meteors until it explodes into debris, coins and random pickups.
 * CheckDistance polls the distance, and the canFire and canFireUp flags make the left shot come
 * first, because the up shot stops the left flame. Fire parents each flame under the trap's
 * parent, and TileHealth and DestroyOutofScreen walk that parent's children to stop the flames
 * before recycling it. OnEnable resets what a reused trap needs.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using DG.Tweening;

public class FireTrap : MonoBehaviour
{
    /// <summary>
    /// Hit points: OnEnable sets them to 3.5, every hit subtracts from them, and TileHealth
    /// destroys the trap at zero or below.
    /// </summary>
    public float platformLife;
    GameObject cam;
    GameObject heroRef;
    GameData gameDataRef;
    public GameObject Coin;
    public GameObject BigCoin;
    public GameObject Life;
    public GameObject BigLife;
    public GameObject Fuel;
    public GameObject BigFuel;
    SpriteRenderer gunRender, thisParentRender;
    Animator thisAnimator;
    public Material AtlasMaterial;
    public GameObject TileDestroyed;
    GameObject gunSprite;
    public GameObject RedCharge, BurningFire;
    GameObject burningFireChildLeft, burningFireChildUp;
    public GameObject Puff;
    GameObject thisParent;
    /// <summary>
    /// The up shot is only armed after the left shot has spawned its flame, so burningFireChildLeft
    /// exists by the time CannonFireUpCo stops it.
    /// </summary>
    bool canFire, canFireUp;
    /// <summary>
    /// Holds the looping gun shake so a later shot, destruction or disabling can kill it.
    /// </summary>
    Sequence fireSequence;
    /// <summary>
    /// These values serve both as Fire's state argument and as the animator's State integer.
    /// </summary>
    private const int FIRE_LEFT = 1;
    private const int FIRE_UP = 2;
    public GameObject TrapSmallBody, TrapBigBody, TrapOrangeBody;


    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        // Relies on the hierarchy: the parent's child 0 is the gun sprite and carries the
        // Animator, and the parent has the SpriteRenderer. These lookups run once and are kept
        // across pooled reuse.
        gunSprite = transform.parent.GetChild(0).gameObject;
        thisParent = transform.parent.gameObject;
        gunRender = gunSprite.GetComponent<SpriteRenderer>();
        thisParentRender = thisParent.GetComponent<SpriteRenderer>();
        thisAnimator = thisParent.transform.GetChild(0).GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // A pooled trap is re-enabled for each use, so the shot flags, life, gun offset and this
        // object's transform return to their starting values here.
        canFire = true;
        canFireUp = false;
        platformLife = 3.5f;
        gunSprite.transform.localPosition = new Vector3(-0.3f, 0.42f, 0);
        // Zero x scale keeps this object flat until CannonFireLeftCo stretches it to 2.85 over
        // 0.25s.
        transform.localScale = new Vector3(0, 1, 1);
        transform.localPosition = new Vector3(0f, -0.37f, 0f);
        // A trap destroyed mid-flash comes back with its over-bright copies unless given the atlas.
        gunRender.material = AtlasMaterial;
        thisParentRender.material = AtlasMaterial;
        // Checks every 2s after a 2s delay; OnDisable cancels it, so each enable starts exactly
        // one.
        InvokeRepeating("DestroyOutofScreen", 2f, 2f);
        thisAnimator.Play("Fire Base", -1, 0f);
    }

    private void Start()
    {
        // Started in Start rather than OnEnable, and polls the hero's distance five times a
        // second.
        InvokeRepeating("CheckDistance", 0f, 0.2f);
    }

    private void OnDisable()
    {
        MasterAudio.FadeOutAllOfSound("Fire", 0.5f);
        CancelInvoke("DestroyOutofScreen");
        // The gun's endless shake ends with the trap, however it leaves the run.
        fireSequence.Kill(false);
    }

    void changeState(int state)
    {
        // Only the two shot values change the animator; any other value is ignored.
        switch (state)
        {
            case FIRE_LEFT:
                thisAnimator.SetInteger("State", FIRE_LEFT);
                break;
            case FIRE_UP:
                thisAnimator.SetInteger("State", FIRE_UP);
                break;
        }
    }

    void CheckDistance()
    {
        // The difference is how far the trap lies to the right of the hero. Example: a trap at x
        // 10 and a hero at 5 give 5, which fires the left shot; a hero at 8 gives 2, which fires
        // the up shot if the left shot has already fired. A hero who is already within 3 before
        // the left shot gets neither shot.
        if (transform.position.x - heroRef.transform.position.x < 6f)
        {
            if (transform.position.x - heroRef.transform.position.x > 3f && canFire == true)
            {
                CannonFireLeft();
            }
            else if (transform.position.x - heroRef.transform.position.x <= 3f && canFireUp == true)
            {
                CannonFireUp();
            }
        }
    }

    void CannonFireLeft()
    {
        Timing.RunCoroutine(CannonFireLeftCo().CancelWith(gameObject));
    }

    IEnumerator<float> CannonFireLeftCo()
    {
        // Cleared before the wait, so polls during the 0.5s delay cannot start a second left shot.
        canFire = false;
        thisAnimator.SetFloat("Direction", 1f);
        thisAnimator.Play("Fire Base", -1, 0f);
        transform.DOScale(new Vector3(2.85f, 1f, 1), 0.25f).SetEase(Ease.Linear);
        yield return Timing.WaitForSeconds(0.5f);
        Timing.RunCoroutine(Fire(0, new Vector3(thisParent.transform.position.x - 0.7f, thisParent.transform.position.y + 0.4f, 0),FIRE_LEFT).CancelWith(gameObject));
        // Set only after the flame's coroutine has started, because CannonFireUpCo stops
        // burningFireChildLeft.
        canFireUp = true;
        yield return 0f;
    }

    void CannonFireUp()
    {
        Timing.RunCoroutine(CannonFireUpCo().CancelWith(gameObject));
    }

    IEnumerator<float> CannonFireUpCo()
    {
        // The left flame's sound fades and its trail stops, and the up flame appears 0.5s later.
        MasterAudio.FadeOutAllOfSound("Fire", 0.5f);
        canFireUp = false;
        burningFireChildLeft.GetComponent<BurningFire>().FireTrailStop();
        changeState(FIRE_UP);
        yield return Timing.WaitForSeconds(0.5f);
        Timing.RunCoroutine(Fire(-90, new Vector3(thisParent.transform.position.x,thisParent.transform.position.y + 0.8f,0),FIRE_UP).CancelWith(gameObject));
        yield return 0f;
    }

    IEnumerator<float> Fire(int direction, Vector3 location, int state)
    {
        MasterAudio.PlaySound("Fire");
        // The direction is the pitch: 0 for the left shot and -90 for the up shot, with a yaw of
        // -90 in both.
        GameObject burningFireRef = ObjectPoolExtensions.Spawn(BurningFire, location, Quaternion.Euler(direction, -90, 0f));
        // Parenting adds the flame as a later child of the trap's parent, which is where
        // TileHealth and DestroyOutofScreen look for flames.
        burningFireRef.transform.SetParent(thisParent.transform);
        // Any state other than FIRE_LEFT is stored as the up flame.
        if (state == FIRE_LEFT)
        {
            burningFireChildLeft = burningFireRef;
        }
        else
        {
            burningFireChildUp = burningFireRef;
        }
        // The left shot's endless shake gives way to the up shot's.
        fireSequence.Kill(false);
        fireSequence = DOTween.Sequence().SetLoops(-1);
        // Each 2s loop shakes the gun only on y, by up to 0.05, with vibrato 90 and randomness 90.
        fireSequence.Append(gunSprite.transform.DOShakePosition(2f, new Vector3(0,0.05f,0), 90, 90, false));
        yield return 0f;
    }

    public void TileHealth()
    {
        // Called after every hit; it does nothing while life stays above zero.
        if (platformLife <= 0)
        {
            fireSequence.Kill(false);
            MasterAudio.FadeOutAllOfSound("Fire", 0.5f);
            // The first two children are not fires, so fires run from index 2 to the last child.
            // Example: with 4 children, fireCount is 2 and the loop stops children 2 and 3.
            int fireCount = thisParent.transform.childCount - 2;
            if (fireCount > 0)
            {
                for (int i=1; i<=fireCount; i++)
                {
                    thisParent.transform.GetChild(i+1).GetComponent<BurningFire>().FireTrailStop();
                }
            }
            gunRender.material.color = new Color(10f, 10f, 10f, 10f);
            thisParentRender.material.color = new Color(1f, 1f, 1f, 1f);
            MasterAudio.FadeOutAllOfSound("Fire", 0.5f);
            MasterAudio.PlaySound("Very Short Explosion");
            // Debris, coins and pickups spawn at the trap's position before the parent is
            // recycled.
            TileDestroyed.Spawn(thisParent.transform.position, Quaternion.Euler(0, 0, 0));
            PartsExploded();
            thisParent.Recycle();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only colliders whose tag contains "Bullet" count. Such a tag that matches none of the
        // cases below costs 1 life, with no flash or sound.
        if (other.tag.Contains("Bullet"))
        {
            // Hero bullets scale with HeroAttack. Example: with HeroAttack 1, a BulletHero2.5 hit
            // leaves 3.5 - 2.5 = 1, so a second such hit destroys the trap.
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
                // PauseBlock is not tied to this object, so it still restores the time scale if
                // this hit recycles the trap. From a fresh 3.5, these 5 points already bring life
                // to -1.5.
                Timing.RunCoroutine(PauseBlock());
                platformLife -= 5f;
            }
            else
            {
                platformLife -= 1;
            }
            TileHealth();
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Meteor"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            // The meteor's 20 points exceed the 3.5 starting life, so one meteor destroys a fresh
            // trap.
            platformLife -= 20;
            TileHealth();
        }
    }

    IEnumerator<float> PauseBlock() {
        // Time nearly stops for a brief hit pause and is then set back to normal speed.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1;
        platformLife -= 5f;
        yield return 0;
    }

    IEnumerator<float> SpriteFlash()
    {
        // Three 0.02s steps swap between over-bright and normal colours. Afterwards both renderers
        // get the shared atlas material back, which drops the per-renderer copies that reading
        // .material creates.
        gunRender.material.color = new Color(10f, 10f, 10f, 10f);
        thisParentRender.material.color = new Color(1f, 1f, 1f, 1f);
        yield return Timing.WaitForSeconds(0.02f);
        gunRender.material.color = new Color(1f, 1f, 1f, 1f);
        thisParentRender.material.color = new Color(1f, 1f, 1f, 1f);
        yield return Timing.WaitForSeconds(0.02f);
        gunRender.material.color = new Color(10f, 10f, 10f, 10f);
        thisParentRender.material.color = new Color(10f, 10f, 10f, 10f);
        yield return Timing.WaitForSeconds(0.02f);
        gunRender.material.color = new Color(1f, 1f, 1f, 1f);
        gunRender.material.color = new Color(1f, 1f, 1f, 1f);
        gunRender.material = AtlasMaterial;
        thisParentRender.material = AtlasMaterial;
        yield return 0f;
    }

    void PartsExploded()
    {
        // Each body part gets a random sideways force from -200 to 199 and an upward force of 300.
        int forceRange = 200;
        int forceHeight = 300;
        int angleRandom;
        if (Random.Range(0, 2) == 1) {
            angleRandom = Random.Range(-1, 2) * 90;
        } else {
            angleRandom = Random.Range(0, 2) * 180;
        }
        // Integer Random.Range excludes its max, so the rotations are 0 or 180 on x and y, and
        // -90, 0 or 90 on z.
        GameObject spawnRef = TrapSmallBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));
        GameObject spawnRef2 = TrapBigBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));
        GameObject spawnRef3 = TrapOrangeBody.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(Random.Range(0, 2) * 180, Random.Range(0, 2) * 180, Random.Range(-1, 2) * 90));
        spawnRef.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * forceRange, forceRange), Random.Range(forceHeight, forceHeight), 0);
        spawnRef2.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * forceRange, forceRange), Random.Range(forceHeight, forceHeight), 0);
        spawnRef3.GetComponent<Rigidbody>().AddForce(Random.Range(-1 * forceRange, forceRange), Random.Range(forceHeight, forceHeight), 0);
        // Two coins always drop, at z -0.5.
        for (int i =1; i<=2; i++)
        {
            Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }
        SpawnPickUp();
    }

    void DestroyOutofScreen()
    {
        // Recycles once the trap is more than 10 units left of or below the camera. Example: with
        // the camera at x 20, a trap at x 9 is recycled.
        if (transform.position.x < cam.transform.position.x - 10f || transform.position.y < cam.transform.position.y - 10f)
        {
            MasterAudio.FadeOutAllOfSound("Fire", 0.5f);
            // Stops the same range of flame children as TileHealth.
            int fireCount = thisParent.transform.childCount - 2;
            if (fireCount > 0)
            {
                for (int i = 1; i <= fireCount; i++)
                {
                    thisParent.transform.GetChild(i + 1).GetComponent<BurningFire>().FireTrailStop();
                }
            }
            thisParent.Recycle();
        }
    }

    void SpawnPickUp()
    {
        // Range(1, 5) yields 1 to 4, so pickups drop one time in four.
        if (Random.Range(1, 5) == 1)
        {
            // Drops 1 to 3 pickups, each either life or fuel with equal chance, and each a big one
            // with chance 1 in 19, since Range(1, 20) yields 1 to 19.
            int pickUpCount = Random.Range(1,4);
            for (int i = 1; i <= pickUpCount; i++)
            {
                if (Random.Range(1, 3) == 1)
                {
                    if (Random.Range(1, 20) == 1)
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
                    if (Random.Range(1, 20) == 1)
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
