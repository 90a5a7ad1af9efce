/*
 * An unarmed human enemy that wanders at random, may flee from the hero by running and jumping
 * across platforms, and dies from bullet, melee or meteor hits. OnEnable resets its state and
 * starts three per-instance coroutines plus two repeating invokes. RandomMovement, Escape and
 * EnemyEscapePingPong all write the Rigidbody velocity and facing, and they coordinate only
 * through the escape, standStill and randomEscape fields and by killing each other's tagged
 * coroutines. EnemyJump refreshes canJump every 0.2 s for Escape to read. Damage handlers lower
 * enemyLife and call EnemyHealth, which drops coins and returns the object to the pool when life
 * reaches zero.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using MovementEffects;
using ObjectPooling;
using UnityEngine;

public class EnemyHumanUnarmed : MonoBehaviour
{
    #region Variables

    //Objects
    private GameObject cam;
    private GameData gameDataRef;
    private Rigidbody thisRigid;
    private HeroControl heroControlRef;
    private ParticleCustom particleCustomRef;
    private GameObject heroRef;
    private CapsuleCollider standingEnemyRef;
    private Animator thisAnimator;

    //Sprite
    public Material AtlasMaterial;

    //Jump
    private bool canJump;
    /// <summary>
    /// Filled in by each EnemyJump probe; only its collider and distance are read, and only inside
    /// that method.
    /// </summary>
    private RaycastHit jumpHit;

    //State Control
    private bool standStill;
    /// <summary>
    /// Once set by Escape, nothing but OnEnable clears it, so the enemy keeps running left until it
    /// is recycled.
    /// </summary>
    private bool escape;
    /// <summary>
    /// 1 lets Escape turn the enemy around and flee; 2 leaves it wandering. The int overload of
    /// Random.Range excludes its upper bound, so OnEnable yields 1 or 2 with even odds.
    /// </summary>
    private int randomEscape;
    private SpriteRenderer thisRender;
    public GameObject GoldCoin;
    public bool isVisible;
    public GameObject SlashParticle;
    /// <summary>
    /// Passed to ExplodeHumanUnarmedFX on death: 2 for bullets, 1 or 3 for the two punch styles. It
    /// is not reset in OnEnable, so a punch style other than 1 or 2 keeps the value from the
    /// previous hit.
    /// </summary>
    private int damageType;

    //Enemy State
    public float enemyLife;

    //Enemy Rotation
    private Vector3 enemyRotation;

    //State Machine
    private const int STATE_IDLE = 1;
    /// <summary>
    /// These values are written straight into the Animator's "State" integer parameter.
    /// </summary>
    private const int STATE_WALK = 2;
    private const int STATE_RUN = 3;

    #endregion

    #region Basic Functions

    /// <summary>
    /// Finds the camera, hero and GameManager by object name, so those objects must exist when this
    /// enemy is created.
    /// </summary>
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

    /// <summary>
    /// Runs on each activation, including reuse from the pool, so all per-life state is reset here
    /// rather than in Awake.
    /// </summary>
    private void OnEnable()
    {
        //Behavior Start
        transform.localEulerAngles = new Vector3(0f, 180 * Random.Range(0, 2));

        //Stop
        Vector3 tempVelocity = thisRigid.velocity;
        // Only x and y are cleared, and z keeps whatever the Rigidbody had.
        tempVelocity.y = 0;
        tempVelocity.x = 0;
        thisRigid.velocity = tempVelocity;

        standStill = false;
        escape = false;
        // The same 50/50 draw is made on every activation, so a recycled enemy may change from a
        // wanderer to a runner.
        randomEscape = Random.Range(1, 3);

        // Against 1.5, one common bullet (−1) leaves 0.5 and a second one kills; any melee hit
        // (−3) kills at once.
        enemyLife = 1.5f;

        Timing.RunCoroutine(changeState(STATE_IDLE));

        //Collision
        Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<CapsuleCollider>());

        //Start Coroutines
        Timing.RunCoroutine(RandomMovement().CancelWith(gameObject), "HumanCoroutines" + GetHashCode());
        // The hash code suffix makes the tags unique per instance, so KillCoroutines in this class
        // stops only this enemy's coroutines. CancelWith ties each coroutine's lifetime to this
        // GameObject.
        Timing.RunCoroutine(EnemyEscapePingPong().CancelWith(gameObject));
        Timing.RunCoroutine(Escape().CancelWith(gameObject), "EscapeCoroutines" + GetHashCode());

        //Start Invokes
        InvokeRepeating("DestroyOutofScreen", 2, 1);
        // The off-screen check starts after 2 s and then runs every 1 s, while the ground probe
        // starts at once and runs every 0.2 s.
        InvokeRepeating("EnemyJump", 0f, 0.2f);
    }

    /// <summary>
    /// Each activation starts both invokes again, so cancelling them here keeps a reused enemy from
    /// running them twice.
    /// </summary>
    private void OnDisable()
    {
        //Stop Invokes
        CancelInvoke("DestroyOutofScreen");
        CancelInvoke("EnemyJump");
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// Waits for delayTime and then sets the Animator's State integer; a value other than the three
    /// constants does nothing.
    /// </summary>
    IEnumerator<float> changeState(int state, float delayTime = 0)
    {
        yield return Timing.WaitForSeconds(delayTime);

        switch (state)
        {
            case STATE_IDLE:
                thisAnimator.SetInteger("State", STATE_IDLE);
                break;
            case STATE_WALK:
                thisAnimator.SetInteger("State", STATE_WALK);
                break;
            case STATE_RUN:
                thisAnimator.SetInteger("State", STATE_RUN);
                break;
        }
        yield return 0;
    }

    IEnumerator<float> EnemyEscapePingPong()
    {
        while (true)
        {
            // The range is 0..49, so while escaping there is a 1 in 50 chance each frame of a
            // brief reversal.
            int chanceToTurn = Random.Range(0, 50);

            if (escape && chanceToTurn == 1)
            {
                // Escape is stopped first so it cannot overwrite the velocity during the 0.5 s
                // burst.
                Timing.KillCoroutines("EscapeCoroutines" + GetHashCode());
                transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                Vector3 velocity = thisRigid.velocity;
                velocity.x = 2;
                thisRigid.velocity = velocity;
                yield return Timing.WaitForSeconds(0.5f);
                Timing.RunCoroutine(Escape().CancelWith(gameObject), "EscapeCoroutines" + GetHashCode());
                // Setting randomEscape to 1 makes the restarted Escape, which sees the 180°
                // facing, turn the enemy back to 0° right away.
                randomEscape = 1;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// canJump is true only when a downward ray, cast from 0.5 units left of centre against every
    /// layer, hits a "Platform" collider less than 0.65 away. For example, a hit at 0.4 sets it
    /// true, and a hit at 0.7 or no hit at all sets it false.
    /// </summary>
    private void EnemyJump()
    {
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

    /// <summary>
    /// Each frame draws 0..9, so there is a 1 in 10 chance to try walking left and a 1 in 10 chance
    /// to try walking right. A walk lasts 0–2 s at speed 1, followed by a 0–2 s stop.
    /// </summary>
    IEnumerator<float> RandomMovement()
    {
        while (true)
        {
            int randomMove = Random.Range(0, 10);
            Vector3 velocity = thisRigid.velocity;
            // This mask limits a raycast to layer 9 alone.
            int layerMask = 1 << 9;

            if (randomMove == 1)
            {
                // The walk needs layer-9 ground under the point 0.5 ahead and any collider under
                // the point 1.5 ahead, so the enemy does not set off toward an edge.
                if (Physics.Raycast(transform.position + Vector3.left * 0.5f, -Vector3.up, out RaycastHit hitGroundL1, Mathf.Infinity, layerMask) && Physics.Raycast(transform.position + Vector3.left * 1.5f, -Vector3.up, out RaycastHit hitGroundL2))
                {
                    // It also needs no layer-9 wall within 1 unit in the walking direction.
                    if (!Physics.Raycast(transform.position, Vector3.left, 1.0f, layerMask))
                    {
                        transform.localEulerAngles = new Vector3(0, 180, 0);
                        velocity.x = -1;

                        Timing.RunCoroutine(changeState(STATE_WALK));
                        thisRigid.velocity = velocity;
                        yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                        velocity.x = 0;

                        Timing.RunCoroutine(changeState(STATE_WALK));
                        thisRigid.velocity = velocity;
                        yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                    }
                }
            }

            if (randomMove == 2)
            {
                if (Physics.Raycast(transform.position + Vector3.right * 0.5f, -Vector3.up, out RaycastHit hitGroundR1, Mathf.Infinity, layerMask) && Physics.Raycast(transform.position + Vector3.right * 1.5f, -Vector3.up, out RaycastHit hitGroundR2))
                {
                    if (!Physics.Raycast(transform.position, Vector3.right, 1f, layerMask))
                    {
                        transform.localEulerAngles = new Vector3(0, 0, 0);
                        velocity.x = 1;

                        Timing.RunCoroutine(changeState(STATE_WALK));
                        thisRigid.velocity = velocity;
                        yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                        velocity.x = 0;

                        Timing.RunCoroutine(changeState(STATE_WALK));
                        thisRigid.velocity = velocity;
                        yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                    }
                }
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Each frame it may first turn the enemy to flee, then runs it right at 2.5 with jump checks,
    /// and it drives the standStill reversal once that has been triggered.
    /// </summary>
    IEnumerator<float> Escape()
    {
        while (true)
        {
            Vector3 jumpVelocity = thisRigid.velocity;
            Vector3 runVelocity = thisRigid.velocity;

            // The test is on the signed x difference, so it holds whenever the enemy is less than
            // 6 units right of the hero and at any distance to the hero's left.
            if ((transform.position.x - heroRef.transform.position.x) < 6 && !standStill)
            {
                // Only an enemy that faces 180° and drew randomEscape 1 starts fleeing; it turns
                // to 0° and the random wandering coroutine is killed so it no longer fights over
                // the velocity.
                if (Mathf.Round(transform.rotation.eulerAngles.y) == 180 && randomEscape == 1)
                {
                    transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
                    escape = true;
                    Timing.KillCoroutines("HumanCoroutines" + GetHashCode());

                    yield return Timing.WaitForSeconds(0.2f);
                }
            }

            if ((transform.position.x - heroRef.transform.position.x) < 6 && !standStill && escape)
            {
                int layerMask = 1 << 9;
                Timing.RunCoroutine(changeState(STATE_RUN));

                // An angle of 0 around any axis is the identity rotation, which faces the enemy
                // the same way as 0° yaw.
                transform.rotation = Quaternion.AngleAxis(0, Vector3.right);
                runVelocity.x = 2.5f;
                thisRigid.velocity = runVelocity;

                if (Physics.Raycast(transform.position + Vector3.right * 0.5f, -Vector3.up, out RaycastHit hitGroundR1, Mathf.Infinity, layerMask))
                {
                    if (hitGroundR1.collider.gameObject.CompareTag("Platform") && !standStill)
                    {
                        // A jump needs ground on layer 9 more than 1 unit below the point 0.5
                        // ahead, a platform within 1 unit below the point 2 ahead, and canJump.
                        // That gives a jump of 10 up and 2 forward.
                        if (Physics.Raycast(transform.position + Vector3.right * 2f, -Vector3.up, out RaycastHit nextRightPlatform, 1.0f, layerMask))
                        {
                            if (nextRightPlatform.collider.gameObject.CompareTag("Platform") && hitGroundR1.distance > 1f && !standStill && canJump)
                            {
                                jumpVelocity.y = 10;
                                jumpVelocity.x = 2;
                                thisRigid.velocity = jumpVelocity;
                            }
                        }
                    }
                }

                // A platform wall closer than 1.5 ahead causes a jump while canJump is true,
                // unless a platform also lies less than 1.5 above the wall's hit point.
                if (Physics.Raycast(transform.position, Vector3.right, out RaycastHit hitRight, Mathf.Infinity, layerMask))
                {
                    if (hitRight.collider.gameObject.CompareTag("Platform") && hitRight.distance < 1.5f && canJump && !standStill)
                    {
                        if (Physics.Raycast(transform.position + Vector3.right * hitRight.distance, Vector3.up, out RaycastHit roof, Mathf.Infinity, layerMask))
                        {
                            // With a low roof over the wall, the enemy turns back and latches
                            // standStill instead of jumping.
                            if (roof.collider.gameObject.CompareTag("Platform") && roof.distance < 1.5f)
                            {
                                transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                                standStill = true;
                            }
                        }
                        else if (canJump && !standStill)
                        {
                            jumpVelocity.y = 10;
                            jumpVelocity.x = 2;
                            thisRigid.velocity = jumpVelocity;
                        }
                    }
                }
            }

            // While standStill holds, every frame forces the enemy to face left, move at x −2 and
            // stop fleeing.
            if (standStill)
            {
                transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                runVelocity.x = -2;
                thisRigid.velocity = runVelocity;
                escape = false;
            }

            yield return 0;
        }
    }

    private void EnemyStop()
    {
        transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
    }

    private void OnTriggerEnter(Collider other)
    {
        //Basic Collisions
        if (other.tag.Contains("Bullet"))
        {
            // Hero bullet tags scale HeroAttack by the number in the tag. For example, with
            // HeroAttack 1 a BulletHero1.5 hit takes 1.5 and kills a fresh enemy.
            if (other.CompareTag("BulletHero1.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife -= gameDataRef.HeroAttack;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero1.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife -= gameDataRef.HeroAttack*1.5f;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero2.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife -= gameDataRef.HeroAttack*2;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero2.5"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife -= gameDataRef.HeroAttack*2.5f;
                damageType = 2;
            }
            else if (other.CompareTag("BulletHero3.0"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife -= gameDataRef.HeroAttack*3;
                damageType = 2;
            }
            else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
            {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife--;
                damageType = 2;
            }
            else if (other.CompareTag("BulletDash"))
            {
                // A dash bullet only stops the game for a moment and does no damage, though
                // EnemyHealth is still checked afterwards.
                Timing.RunCoroutine(PauseBlock());
            }
            else
            {
                // Any other tag containing "Bullet" takes off a flat 1 point, like the common
                // bullets.
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt", 1f);
                enemyLife--;
                damageType = 2;
            }

            EnemyHealth();
        }

        //Melee Collision
        if (other.CompareTag("Hero"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            heroControlRef.HeroSlash();
            // The flat 3 points of melee damage exceed the starting 1.5 life.
            enemyLife -= 3;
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

    /// <summary>
    /// A meteor hit takes off 50 points, far more than the starting life.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Meteor"))
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            enemyLife -= 50;
            EnemyHealth();
        }
    }

    /// <summary>
    /// Flashes the sprite bright and back twice, 0.02 s apart. It then puts AtlasMaterial back,
    /// because setting material.color works on an instance of the renderer's material.
    /// </summary>
    IEnumerator<float> SpriteFlash()
    {
        thisRender.material.color = new Color(10f, 10f, 10f, 10f);

        yield return Timing.WaitForSeconds(0.02f);

        thisRender.material.color = new Color(1f, 1f, 1f, 1f);

        yield return Timing.WaitForSeconds(0.02f);

        thisRender.material.color = new Color(10f, 10f, 10f, 10f);

        yield return Timing.WaitForSeconds(0.02f);

        thisRender.material.color = new Color(1f, 1f, 1f, 1f);

        thisRender.material = AtlasMaterial;
        yield return 0;
    }

    /// <summary>
    /// Sets Time.timeScale to 0.01 for a short wait and then back to 1, which slows the whole game,
    /// not just this enemy.
    /// </summary>
    IEnumerator<float> PauseBlock()
    {
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1f;
        yield return 0;
    }

    /// <summary>
    /// When life is at or below zero, it plays the effect for damageType, restores the material,
    /// spawns three coins at the enemy's x and y with z set to −0.5, plays the sound and recycles
    /// the object. Above zero it does nothing.
    /// </summary>
    public void EnemyHealth()
    {
        if (enemyLife <= 0)
        {
            //Particle
            particleCustomRef.ExplodeHumanUnarmedFX(damageType);

            //Sprites
            thisRender.material = AtlasMaterial;

            //Spawn
            for (int i = 1; i <= 3; i++)
            {
                GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
            }

            //Sound
            MasterAudio.PlaySound("Enemy Short Destroy", 1f);

            //Recycle
            gameObject.Recycle();
        }
    }

    private void DestroyOutofScreen()
    {
        // The enemy is recycled only when it falls more than 10 units left of or below the camera;
        // being off screen to the right or above does not remove it.
        if (transform.position.x < cam.transform.position.x - 10 ||
            transform.position.y < cam.transform.position.y - 10)
        {
            gameObject.Recycle();
        }
    }

    #endregion
}
