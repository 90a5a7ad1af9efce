/*
 * Drives an enemy soldier that, on each enable, gets a random facing, zero velocity, 1.5 life and
 * no physical contact with the hero, then starts three coroutines and three repeating timers.
 * RandomMovement wanders it left or right after ground and wall raycasts. For soldiers that rolled
 * to flee, Escape kills the wandering once the hero is near and runs right, jumping dips and low
 * obstacles until a covered obstacle freezes it facing left. EnemyEscapeFire stops Escape by its
 * tag for an occasional turn-and-shoot, then restarts it, while EnemyFire shoots only when the
 * soldier is not fleeing. Bullets, hero contact and meteors lower enemyLife, and EnemyHealth
 * spawns effects and coins and recycles the soldier once life reaches zero or below.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using MovementEffects;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyHuman : MonoBehaviour
{
    private GameObject cam;
    private GameData gameDataRef;
    private Rigidbody thisRigid;
    private HeroControl heroControlRef;
    private ParticleCustom particleCustomRef;
    private int YRotation;
    private GameObject heroRef;
    private CapsuleCollider standingEnemyRef;
    private Animator thisAnimator;
    public Material AtlasMaterial;
    /// <summary>
    /// EnemyJump sets this every 0.2 s. It is true only while a platform lies within 0.65 below a
    /// point half a unit left of the soldier, and Escape jumps only when it is true.
    /// </summary>
    private bool canJump;
    private RaycastHit jumpHit;
    /// <summary>
    /// Once Escape sets this, it stays true until the next enable, freezing the soldier facing
    /// left.
    /// </summary>
    private bool standStill;
    /// <summary>
    /// True while fleeing. It blocks EnemyFire and the grenade throw, and lets EnemyEscapeFire's
    /// occasional turn-and-shoot run.
    /// </summary>
    private bool escape;
    /// <summary>
    /// A value of 1 makes Escape flee when the hero comes near; 2 leaves the soldier where it is.
    /// </summary>
    private int randomEscape;
    private SpriteRenderer thisRender;
    public GameObject Fire1;
    public GameObject FireSpark;
    public GameObject GoldCoin;
    public bool isVisible;
    public GameObject Grenade;
    public GameObject SlashParticle;
    private int damageType; // 1 - melee, 2 - range
    public float enemyLife;
    private Vector3 enemyRotation;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        thisAnimator = GetComponent<Animator>();
        thisRender = GetComponent<SpriteRenderer>();
        thisRigid = GetComponent<Rigidbody>();
        heroControlRef = heroRef.GetComponent<HeroControl>();
        particleCustomRef = GetComponent<ParticleCustom>();
    }

    private void OnEnable()
    {
        // Range(1, 101) yields 1 to 100, so 30 of 100 rolls face the soldier right (0) and the
        // rest face left (180).
        int random = Random.Range(1, 101);

        if (random <= 30)
        {
            YRotation = 0;
        }
        else
        {
            YRotation = 180;
        }

        transform.localEulerAngles = new Vector3(0, YRotation, 0);

        // Only x and y are cleared, so speed from before the object was disabled does not carry
        // over.
        Vector3 velocity = thisRigid.velocity;
        velocity.y = 0;
        velocity.x = 0;
        thisRigid.velocity = velocity;
        standStill = false;

        escape = false;
        // Range(1, 3) gives 1 or 2, so about half of the soldiers flee.
        randomEscape = Random.Range(1, 3);

        enemyLife = 1.5f;

        // Soldier and hero bodies never push each other.
        Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<CapsuleCollider>());

        // The tags, named for this soldier alone, let Escape stop its wandering and let
        // EnemyEscapeFire restart its fleeing.
        // CancelWith ends each coroutine when this object is deactivated.
        Timing.RunCoroutine(RandomMovement().CancelWith(gameObject), "HumanCoroutines" + GetHashCode());
        Timing.RunCoroutine(EnemyEscapeFire().CancelWith(gameObject));
        Timing.RunCoroutine(Escape().CancelWith(gameObject), "EscapeCoroutines" + GetHashCode());

        // EnemyFire starts at once and repeats every 0.3 s, the off-screen check waits 2 s and
        // then runs every second, and the ground check for jumping runs every 0.2 s.
        InvokeRepeating("EnemyFire", 0, 0.3f);
        InvokeRepeating("DestroyOutofScreen", 2f, 1f);
        InvokeRepeating("EnemyJump", 0, 0.2f);
    }

    /// <summary>
    /// The coroutines end through CancelWith, so only the three timers need cancelling here.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("EnemyFire");
        CancelInvoke("DestroyOutofScreen");
        CancelInvoke("EnemyJump");
    }

    private void EnemyFire()
    {
        // Range(0, 20) gives 0 to 19, so each call has a 1 in 20 chance. At one call every 0.3 s,
        // that is about one shot per 6 s while the other conditions hold.
        int randomFire = Random.Range(0, 20);

        if (randomFire == 1)
        {
            // This holds when the soldier is less than 7 units right of the hero, or anywhere to
            // its left.
            if (transform.position.x - heroRef.transform.position.x < 7)
            {
                if (Mathf.Round(transform.rotation.eulerAngles.y) == 0 && !escape)
                {
                    // When facing right, it shoots only if the hero's facing differs by 180
                    // degrees, for example soldier 0 and hero 180.
                    if (Mathf.Abs(Mathf.Round(transform.eulerAngles.y) - Mathf.Round(heroRef.transform.eulerAngles.y)) == 180)
                    {
                        Fire1.Spawn(new Vector3(transform.position.x + 0.85f, transform.position.y - 0.08f, transform.position.z),
                            Quaternion.Euler(0, 0, 0));
                    }
                }
            }
        }

        // This uses the same roll as above. The two facing checks need 0 and 180, so at most one
        // of the two blocks shoots per call.
        if (randomFire == 1)
        {
            if (transform.position.x - heroRef.transform.position.x < 7)
            {
                if (Mathf.Round(transform.rotation.eulerAngles.y) == 180 && !escape)
                {
                    Fire1.Spawn(new Vector3(transform.position.x + -0.85f, transform.position.y - 0.08f, transform.position.z),
                        Quaternion.Euler(0, 180, 0));
                    // Only a left-facing shot adds the muzzle spark, tilted to a random whole
                    // angle from 0 to 89 degrees.
                    FireSpark.Spawn(
                        new Vector3(transform.position.x - 0.6f, transform.position.y - 0.08f, transform.position.z),
                        Quaternion.Euler(0, 0, Random.Range(0, 90)));
                }
            }
        }
    }

    private void EnemyGrenade()
    {
        // This uses the same 1 in 20 roll and facing rule as a left shot, but with a 13 unit
        // reach; the grenade appears 1 unit above the soldier.
        int randomGrenade = Random.Range(0, 20);

        if (randomGrenade == 1)
        {
            if (transform.position.x - heroRef.transform.position.x < 13)
            {
                if (Mathf.Round(transform.rotation.eulerAngles.y) == 180 && !escape)
                {
                    Grenade.Spawn(new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), Quaternion.Euler(0, 0, 0));
                }
            }
        }
    }

    private IEnumerator<float> EnemyEscapeFire()
    {
        while (true)
        {
            // Range(0, 100) gives 0 to 99, so a roll of 1 is a 1 in 100 chance per frame while
            // fleeing.
            int chanceToShoot = Random.Range(0, 100);

            if (escape)
            {
                if (chanceToShoot == 1)
                {
                    // Escape is stopped first so it cannot turn the soldier back right during the
                    // 0.2 s aim.
                    Timing.KillCoroutines("EscapeCoroutines" + GetHashCode());

                    transform.localEulerAngles = new Vector3(0, 180, 0);
                    yield return Timing.WaitForSeconds(0.2f);

                    Fire1.Spawn(new Vector3(transform.position.x + -0.85f, transform.position.y - 0.08f, transform.position.z),
                        Quaternion.Euler(0, 180, 0));

                    // Escape is restarted under the same tag so the next shot can stop it again.
                    Timing.RunCoroutine(Escape().CancelWith(gameObject), "EscapeCoroutines" + GetHashCode());
                    randomEscape = 1;
                }
            }

            yield return 0;
        }
    }

    private void EnemyJump()
    {
        // Any collider can stop this ray, so a non-platform hit below clears canJump just as
        // missing ground does.
        if (Physics.Raycast(transform.position + Vector3.left * 0.5f, -Vector3.up, out jumpHit))
        {
            if (jumpHit.collider.gameObject.CompareTag("Platform") && jumpHit.distance < 0.65f)
            {
                canJump = true;
            }
            else
            {
                canJump = false;
            }
        }
        else
        {
            canJump = false;
        }
    }

    private IEnumerator<float> RandomMovement()
    {
        while (true)
        {
            // Range(0, 10) gives 0 to 9. A 1 walks left and a 2 walks right, each with a 1 in 10
            // chance; any other roll just waits a frame.
            int randomMove = Random.Range(0, 10);
            Vector3 velocity = thisRigid.velocity;

            int layerMask = 512;

            RaycastHit hitGroundL1;
            RaycastHit hitGroundL2;
            RaycastHit hitL1;

            // A left walk needs masked ground somewhere below a point 0.5 units left, anything
            // below a point 1.5 units left, and no masked wall within 1 unit to the left.
            if (randomMove == 1 && Physics.Raycast(transform.position + Vector3.left * 0.5f, -Vector3.up, out hitGroundL1, float.PositiveInfinity, layerMask) &&
                Physics.Raycast(transform.position + Vector3.left * 1.5f, -Vector3.up, out hitGroundL2) &&
                !Physics.Raycast(transform.position, Vector3.left, out hitL1, 1f, layerMask))
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
                // The soldier walks at 1 unit/s for 0 to 2 s, then stops and idles another 0 to 2
                // s before rolling again.
                velocity.x = -1;
                thisAnimator.SetBool("Walk", true);
                thisRigid.velocity = velocity;

                yield return Timing.WaitForSeconds(Random.Range(0f, 2f));

                velocity.x = 0;
                thisAnimator.SetBool("Walk", false);
                thisRigid.velocity = velocity;

                yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
            }

            RaycastHit hitGroundR1;
            RaycastHit hitGroundR2;
            RaycastHit hitR1;

            // This mirrors the left walk, with the same three raycasts pointed right.
            if (randomMove == 2 && Physics.Raycast(transform.position + Vector3.right * 0.5f, -Vector3.up, out hitGroundR1, float.PositiveInfinity, layerMask) &&
                Physics.Raycast(transform.position + Vector3.right * 1.5f, -Vector3.up, out hitGroundR2) &&
                !Physics.Raycast(transform.position, Vector3.right, out hitR1, 1f, layerMask))
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
                velocity.x = 1;
                thisAnimator.SetBool("Walk", true);
                thisRigid.velocity = velocity;

                yield return Timing.WaitForSeconds(Random.Range(0f, 2f));

                velocity.x = 0;
                thisAnimator.SetBool("Walk", false);
                thisRigid.velocity = velocity;

                yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
            }

            yield return 0;
        }
    }

    private IEnumerator<float> Escape()
    {
        while (true)
        {
            Vector3 jumpVelocity = thisRigid.velocity;
            Vector3 runVelocity = thisRigid.velocity;

            // The hero must be within 6 units. With the soldier at x 10, a hero at x 4.5 triggers
            // it (5.5), while one at x 3.5 does not (6.5).
            if (transform.position.x - heroRef.transform.position.x < 6f && !standStill)
            {
                // Only a left-facing soldier with randomEscape 1 turns to flee. It stops wandering
                // first so RandomMovement cannot turn it back.
                if (Mathf.Round(transform.rotation.eulerAngles.y) == 180 && randomEscape == 1)
                {
                    transform.rotation = Quaternion.AngleAxis(0f, Vector3.up);
                    escape = true;

                    Timing.KillCoroutines("HumanCoroutines" + GetHashCode());

                    yield return Timing.WaitForSeconds(0.2f);
                }
            }

            if (transform.position.x - heroRef.transform.position.x < 6f && !standStill && escape)
            {
                int layerMask = 512;

                thisAnimator.SetBool("Walk", true);
                transform.rotation = Quaternion.AngleAxis(0f, Vector3.right);
                runVelocity.x = 2.5f;
                thisRigid.velocity = runVelocity;

                RaycastHit hitGroundNext;
                // A dip ahead means masked platform more than 1 unit below a point 0.5 units
                // ahead, yet within 1 unit below a point 2 units ahead. If the soldier is
                // grounded, it jumps with y 10 and x 2.
                if (Physics.Raycast(transform.position + Vector3.right * 0.5f, -Vector3.up, out hitGroundNext, float.PositiveInfinity, layerMask) &&
                    hitGroundNext.collider.gameObject.CompareTag("Platform") && !standStill)
                {
                    RaycastHit hitGroundEnd;
                    if (Physics.Raycast(transform.position + Vector3.right * 2f, -Vector3.up, out hitGroundEnd, 1f, layerMask) &&
                        hitGroundEnd.collider.gameObject.CompareTag("Platform") && hitGroundNext.distance > 1f && !standStill && canJump)
                    {
                        jumpVelocity.y = 10f;
                        jumpVelocity.x = 2;
                        thisRigid.velocity = jumpVelocity;
                    }
                }

                RaycastHit hitObs;
                // This looks for a masked platform less than 1.5 units ahead. If another masked
                // platform lies less than 1.5 above the point where that ray hit, the soldier
                // stops facing left; otherwise it jumps.
                if (Physics.Raycast(transform.position, Vector3.right, out hitObs, float.PositiveInfinity, layerMask) &&
                    hitObs.collider.gameObject.CompareTag("Platform") && hitObs.distance < 1.5f && canJump && !standStill)
                {
                    RaycastHit hitObsUp;
                    if (Physics.Raycast(transform.position + Vector3.right * hitObs.distance, Vector3.up, out hitObsUp, float.PositiveInfinity, layerMask) &&
                        hitObsUp.collider.gameObject.CompareTag("Platform") && hitObsUp.distance < 1.5f)
                    {
                        transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
                        standStill = true;
                    }
                    else if (canJump && !standStill)
                    {
                        jumpVelocity.y = 10f;
                        jumpVelocity.x = 2;
                        thisRigid.velocity = jumpVelocity;
                    }
                }
            }

            // Only OnEnable clears standStill, so the soldier stays put from here on, and with
            // escape false, EnemyFire can shoot again.
            if (standStill)
            {
                thisAnimator.SetBool("Walk", false);
                transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
                runVelocity.x = 0;
                thisRigid.velocity = runVelocity;
                escape = false;
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Turns the soldier left without touching velocity or flags.
    /// </summary>
    private void EnemyStop()
    {
        transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Tagged hero bullets scale HeroAttack by the number in the tag. With HeroAttack 1, a
        // BulletHero2.0 deals 2 and kills a fresh 1.5-life soldier, while a BulletHero1.0 leaves
        // 0.5.
        if (other.tag.Contains("Bullet"))
        {
            if (other.CompareTag("BulletHero1.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero1.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 1.5f;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 2;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 2.5f;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= gameDataRef.HeroAttack * 3;
                damageType = 2;
            }
            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
                damageType = 2;
            }
            else if (other.CompareTag("BulletDash"))
            {
                // A dash bullet only slows time and deals no damage. EnemyHealth below still runs,
                // but it kills only if life is already at or below 0.
                Timing.RunCoroutine(PauseBlock());
            }
            else
            {
                // Any other bullet tag deals a flat 1.
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
                damageType = 2;
            }

            EnemyHealth();
        }

        if (other.CompareTag("Hero"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            heroControlRef.HeroSlash();
            // Hero contact deals 3, more than a fresh soldier's 1.5 life, so one touch kills a
            // fresh soldier.
            enemyLife -= 3;

            // The damage type picks the death effect in EnemyHealth. A PunchStyle other than 1 or
            // 2 leaves damageType at its last value.
            if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 1)
            {
                damageType = 1;
            }
            else if (heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 2)
            {
                damageType = 3;
            }

            EnemyHealth();
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Meteor"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            // A meteor deals 50 but leaves damageType as it was.
            enemyLife -= 50;

            EnemyHealth();
        }
    }

    private IEnumerator<float> SpriteFlash()
    {
        // Reading thisRender.material gives this renderer its own material copy, so the flash
        // tints only this soldier. It alternates a tint with components of 10 and plain white at
        // 0.02 s steps, then assigns the shared AtlasMaterial back.
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);

        thisRender.material = AtlasMaterial;
        yield return 0;
    }

    private IEnumerator<float> PauseBlock()
    {
        // This sets the global time scale, so every object slows to 1%, not just this soldier. It
        // is started without CancelWith, so the reset to 1 still runs if the soldier is recycled
        // in the meantime.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1;
        yield return 0;
    }

    public void EnemyHealth()
    {
        // Every damage source calls this after subtracting, so the check runs once per hit.
        if (enemyLife <= 0)
        {
            particleCustomRef.ExplodeHumanFX(damageType);
            // This puts the shared material back in case a SpriteFlash is still mid-flash when the
            // soldier dies; that coroutine is cancelled along with the object.
            thisRender.material = AtlasMaterial;

            for (int i = 1; i <= 3; i++)
            {
                // The three coins are placed at a fixed z of -0.5, whatever the soldier's own z.
                GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
            }

            MasterAudio.PlaySound("Enemy Short Destroy");
            gameObject.Recycle();
        }
    }


    private void DestroyOutofScreen()
    {
        // The soldier is recycled when it is more than 10 units left of or below the camera;
        // soldiers ahead of or above the camera are kept.
        if (transform.position.x < cam.transform.position.x - 10 || transform.position.y < cam.transform.position.y - 10)
        {
            gameObject.Recycle();
        }
    }
}
