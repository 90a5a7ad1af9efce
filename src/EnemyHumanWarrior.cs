/*
 * Runs a pooled melee enemy that waits, chases the hero leftward, slashes once at close range and
 * dies when its life runs out. Each activation resets its facing, velocity, flags and life, then
 * starts two per-frame coroutines (chase and slash) and two repeating invokes (jump check and
 * off-screen check). The canChase, canJump and canSlash flags are shared by these loops and gate
 * them in order: chase decides once, which unlocks jumping and at most one slash. Hits arrive
 * through trigger and collision callbacks, lower enemyLife and call EnemyHealth, which recycles
 * the object once life reaches zero. Animation is driven by writing the STATE constants into the
 * Animator's "State" integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.SceneManagement;


using MovementEffects;


public class EnemyHumanWarrior : MonoBehaviour
{

   private GameObject cam;
   private GameData gameDataRef;
   private Rigidbody thisRigid;
   private GameObject heroRef;
   private HeroControl heroControlRef;
   private ParticleCustom particleCustomRef;
   private CapsuleCollider standingEnemyRef;
   private Animator thisAnimator;
   private GameObject childBlade;
   public Material AtlasMaterial;
   /// <summary>
   /// canChase is true only from activation until the chase loop first sees the hero in range;
   /// canJump and canSlash are set only by that decision.
   /// </summary>
   private bool canJump = false;
   private bool canSlash = false;
   private bool canChase = false;
   private SpriteRenderer thisRender;
   /// <summary>
   /// Set to 0 or 180 on each activation to pick the starting facing.
   /// </summary>
   private int YRotation;

   public GameObject Fire1;
   public GameObject FireSpark;
   public GameObject GoldCoin;
   public GameObject EnemyWarriorSlash;


   /// <summary>
   /// These values are written directly into the Animator's "State" integer, so the animator
   /// controller's transitions must use the same numbers.
   /// </summary>
   private const int STATE_IDLE = 1;
   private const int STATE_RUN = 2;
   private const int STATE_SLASH = 3;
   private const int STATE_DEFEND = 4;
   private const int STATE_END_DEFEND = 5;
   private const int STATE_CHASE = 6;
   private const int STATE_SLASH2 = 7;


   public GameObject SlashFX;
   public bool isVisible;
   public GameObject SlashParticle;
   /// <summary>
   /// Chooses the death effect passed to ExplodeWarriorFX: bullets set 2, and punches set 1 or 3 by
   /// punch style. A meteor hit leaves the last value unchanged.
   /// </summary>
   private int damageType;
   public GameObject Particle;

   public GameObject ReflectedFire;
   public GameObject ReflectedSpark;
   private bool canActivate = false;

   /// <summary>
   /// Reset to 1.5 on every activation; public, so other code can also change it.
   /// </summary>
   public float enemyLife;
   private Vector3 enemyRotation;


   void Awake()
   {
      // These lookups go by exact object names, so the scene must contain objects named "Main
      // Camera", "Hero" and "GameManager".
      cam = GameObject.Find("Main Camera");
      heroRef = GameObject.Find("Hero");
      gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
      thisAnimator = GetComponent<Animator>();
      thisRender = GetComponent<SpriteRenderer>();
      thisRigid = GetComponent<Rigidbody>();
      heroControlRef = heroRef.GetComponent<HeroControl>();
      particleCustomRef = GetComponent<ParticleCustom>();


      // The first child is treated as the blade, and OnDisable restores its pose.
      childBlade = gameObject.transform.GetChild(0).gameObject;


   }


   void OnEnable()
   {
      // Range(1, 101) on ints yields 1 to 100, so values 1 to 30 (30%) face 0 degrees and the
      // other 70% face 180.
      int randomNumber = UnityEngine.Random.Range(1, 101);
      if (randomNumber <= 30)
      {
         YRotation = 0;
      }

      else
      {
           YRotation = 180;
      }

      transform.localEulerAngles = new Vector3(0f,YRotation,0f);

      // Clearing velocity stops a reused object from keeping motion from its previous life.
      Vector3 warriorVel = thisRigid.velocity;
      warriorVel.y = 0;
      warriorVel.x = 0;
      thisRigid.velocity = warriorVel;
      Timing.RunCoroutine(changeState(STATE_IDLE, 0));
      canJump = false;
      canSlash = false;
      canChase = true;
      canActivate = true;
      enemyLife = 1.5f;

      // Physical contact between hero and warrior is switched off, so hero contact reaches this
      // script only through OnTriggerEnter.
      Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<CapsuleCollider>());

      // CancelWith ties both loops to this object, and they then run every frame.
      Timing.RunCoroutine(EnemyChase().CancelWith(gameObject));
      Timing.RunCoroutine(EnemySlash2().CancelWith(gameObject));

      // The off-screen check starts after 2 s and repeats each second, while the jump check starts
      // at once and repeats every 0.2 s.
      InvokeRepeating("DestroyOutofScreen", 2f, 1f);
      InvokeRepeating("EnemyJump", 0f, 0.2f);

   }



   void OnDisable()
   {
      // These must be cancelled because OnEnable calls InvokeRepeating again, and leftover invokes
      // would stack up on each reuse.
      CancelInvoke("DestroyOutofScreen");
      CancelInvoke("EnemyJump");


      // Restores the blade's default local pose so the next activation starts with the blade
      // visible in place.
      childBlade.SetActive(true);
      childBlade.transform.localPosition = new Vector3(0.45f, 0.05f, 0f);
      childBlade.transform.localEulerAngles = new Vector3(0f, 0f, 48f);
   }




   /// <summary>
   /// Waits delayTime, then writes the matching constant to the animator. A state not in the switch
   /// leaves the animator unchanged.
   /// </summary>
   IEnumerator<float> changeState(int state, float delayTime)
   {

      yield return Timing.WaitForSeconds(delayTime);

      switch (state)
      {
         //Slash
         case STATE_SLASH:
            thisAnimator.SetInteger("State", STATE_SLASH);
            break;

         case STATE_SLASH2:
            thisAnimator.SetInteger("State", STATE_SLASH2);
            break;

         //Run
         case STATE_RUN:
            thisAnimator.SetInteger("State", STATE_RUN);
            break;

         //Chase
         case STATE_CHASE:
            thisAnimator.SetInteger("State", STATE_CHASE);
            break;

         //Idle
         case STATE_IDLE:
            thisAnimator.SetInteger("State", STATE_IDLE);
            break;

         //Defend
         case STATE_DEFEND:

            thisAnimator.SetInteger("State", STATE_DEFEND);
            break;

         case STATE_END_DEFEND:
            thisAnimator.SetInteger("State", STATE_END_DEFEND);
            break;

      }



      yield return 0;
   }

   private void EnemyJump()
   {

      // Only layer 9 is tested, and only hits tagged "Platform" count as walls.
      int layerMask = 1 << 9;
      RaycastHit hitWall;


      if (Physics.Raycast(transform.position, Vector3.left, out hitWall, Mathf.Infinity, layerMask))
      {
         // Acts only when a platform lies less than 1.5 units to the left and the chase step has
         // enabled jumping.
         if (hitWall.collider.gameObject.CompareTag("Platform") && hitWall.distance < 1.5f && canJump == true)
         {
            RaycastHit hitWall2;
            // Casts upward from the wall's hit point. For example, with a wall 1.2 units left, the
            // ray starts 1.2 left of the warrior. A platform above means something overhangs the
            // wall, so the warrior stops, idles and loses its slash. Otherwise it jumps with y =
            // 10 and x = -3.
            if (Physics.Raycast(transform.position + Vector3.left * hitWall.distance, Vector3.up, out hitWall2, Mathf.Infinity, layerMask)
                && hitWall2.collider.gameObject.CompareTag("Platform") && hitWall2.distance > 0 && canJump == true)
            {
               Vector3 warriorVel = thisRigid.velocity;
               warriorVel.x = 0;
               thisRigid.velocity = warriorVel;
               Timing.RunCoroutine(changeState(STATE_IDLE, 0.0f).CancelWith(gameObject));
               canSlash = false;
            }

            else
            {
               Vector3 warriorVel = thisRigid.velocity;
               warriorVel.y = 10f;
               warriorVel.x = -3f;
               thisRigid.velocity = warriorVel;
            }


         }
      }
   }

   IEnumerator<float> EnemyChase()
   {

      while (true)
      {
         int layerMask = 1 << 9;
         RaycastHit hitChase;

         // This is a signed difference, so it also passes whenever the hero is to the right. For
         // example, enemy at x 10 and hero at 6 gives 4, and hero at 12 gives -2; both are below
         // 5.5.
         if ((transform.position.x - heroRef.transform.position.x < 5.5f) && canChase == true)
         {

            // Line of sight holds when nothing on layer 9 lies to the left at one unit up, or when
            // the first hit is a platform farther away than the hero's x gap. Either branch clears
            // canChase, so this decision is made only once per activation.
            if (!Physics.Raycast(transform.position + Vector3.up, Vector3.left, out hitChase, Mathf.Infinity, layerMask)
                || (Physics.Raycast(transform.position + Vector3.up, Vector3.left, out hitChase, Mathf.Infinity, layerMask) &&
                hitChase.collider.gameObject.CompareTag("Platform") && hitChase.distance > (transform.position.x - heroRef.transform.position.x)))
            {
               transform.localEulerAngles = new Vector3(0f, 180f, 0f);
               Timing.RunCoroutine(changeState(STATE_CHASE, 0).CancelWith(gameObject));
               canJump = true;
               canSlash = true;
               canChase = false;

            }

            else
            {
               canJump = true;
               canSlash = false;
               canChase = false;
            }
         }


         // Movement follows the animator's actual state name rather than the flags, so the warrior
         // moves at x = -3 only after the animator enters "Enemy Chase". Every other state pins x
         // velocity to 0 each frame.
         if (thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enemy Chase"))
         {
            Vector3 warriorVel = thisRigid.velocity;
            warriorVel.x = -3f;
            thisRigid.velocity = warriorVel;
         }

         else
         {
            Vector3 warriorVel = thisRigid.velocity;
            warriorVel.x = 0f;
            thisRigid.velocity = warriorVel;
         }




         yield return 0;

      }

   }



   IEnumerator<float> EnemySlash2()
   {



      while (true)
      {
         // canSlash is set true only by the one-time chase decision and cleared here, so the
         // warrior slashes at most once per activation. It does so when the signed x gap drops
         // below 1.5.
         if ((transform.position.x - heroRef.transform.position.x < 1.5f) && canSlash == true)
         {
            // Jumping is switched off so the jump check cannot launch the warrior during or after
            // its slash.
            canJump = false;
            Timing.RunCoroutine(changeState(STATE_SLASH2, 0).CancelWith(gameObject));
            MasterAudio.PlaySound("Enemy Slash");
            // The slash object spawns 1.5 units left of the warrior, and the animator returns to
            // idle 0.5 s later.
            EnemyWarriorSlash.Spawn(transform.position + (Vector3.left * 1.5f), Quaternion.Euler(0f,0f,0f));
            Timing.RunCoroutine(changeState(STATE_IDLE, 0.5f).CancelWith(gameObject));
            canSlash = false;

         }

         yield return 0;
      }

   }



   IEnumerator<float> RandomMovement()
   {
      Vector3 warriorVel = thisRigid.velocity;
      while (true)
      {

         yield return Timing.WaitForSeconds(0.2f);

         int randomMove = UnityEngine.Random.Range(0, 10);

         int layerMask = 1 << 9;

         if (randomMove == 3)
         {
            if (Mathf.Round(transform.rotation.eulerAngles.y) == 180)
            {
               Timing.RunCoroutine(changeState(STATE_DEFEND, 0.0f).CancelWith(gameObject));
               yield return Timing.WaitForSeconds(3f);
               Timing.RunCoroutine(changeState(STATE_END_DEFEND, 0.0f).CancelWith(gameObject));
               continue;
            }

         }

         if ((randomMove == 1) != thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enemy Defend"))
         {
            RaycastHit hitGroundL1;
            RaycastHit hitGroundL2;
            if ((!Physics.Raycast(transform.position + (Vector3.left * 0.5f), -Vector3.up, out hitGroundL1, Mathf.Infinity, layerMask)
                  || !Physics.Raycast(transform.position + (Vector3.left * 1.5f), -Vector3.up, out hitGroundL2)) == false)
            {

               RaycastHit hitL1;
               if (!Physics.Raycast(transform.position, Vector3.left, out hitL1, 1f, layerMask))
               {
                  transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                  warriorVel.x = -1f;
                  Timing.RunCoroutine(changeState(STATE_RUN, 0).CancelWith(gameObject));
                  thisRigid.velocity = warriorVel;
                  yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                  warriorVel.x = 0f;
                  Timing.RunCoroutine(changeState(STATE_IDLE, 0).CancelWith(gameObject));
                  thisRigid.velocity = warriorVel;
                  yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
               }

            }

         }

         else if ((randomMove == 2) != thisAnimator.GetCurrentAnimatorStateInfo(0).IsName("Enemy Defend"))
         {

            RaycastHit hitGroundR1;
            RaycastHit hitGroundR2;
            if ((!Physics.Raycast(transform.position + (Vector3.right * 0.5f), -Vector3.up, out hitGroundR1, Mathf.Infinity, layerMask)
               || !Physics.Raycast(transform.position + (Vector3.right * 1.5f), -Vector3.up, out hitGroundR2)) == false)
            {

               RaycastHit hitR1;

               if (!Physics.Raycast(transform.position, Vector3.right, out hitR1, 1f, layerMask))
               {
                  transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                  warriorVel.x = 1f;
                  Timing.RunCoroutine(changeState(STATE_RUN, 0).CancelWith(gameObject));
                  thisRigid.velocity = warriorVel;
                  yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
                  warriorVel.x = 0f;
                  Timing.RunCoroutine(changeState(STATE_IDLE, 0.0f).CancelWith(gameObject));
                  thisRigid.velocity = warriorVel;
                  yield return Timing.WaitForSeconds(Random.Range(0f, 2f));
               }


            }

         }


         yield return 0;


      }
   }


   private void EnemyStop()
   {
      transform.rotation = Quaternion.AngleAxis(180f, Vector3.up);
   }



   void OnTriggerEnter(Collider other)
   {


      // Any tag containing "Bullet" enters this chain. Hero bullets scale HeroAttack by the factor
      // in their tag. For example, with HeroAttack 1, "BulletHero2.0" takes 2 and drops a fresh
      // 1.5 life to -0.5. "BulletDash" does no damage and only causes a brief slowdown. Every
      // other bullet takes 1.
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
            enemyLife -= 1f;
            damageType = 2;
         }




         else if (other.CompareTag("BulletDash"))
         {
            Timing.RunCoroutine(PauseBlock());
         }

         else
         {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            MasterAudio.PlaySound("Enemy Hurt");
            enemyLife -= 1f;
            damageType = 2;
         }
         // Called after every bullet branch, including the dash branch that changed no life.
         EnemyHealth();
      }


      //Hero's sword attack
      if (other.CompareTag("Hero"))
      {
         Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
         heroControlRef.HeroSlash();
         enemyLife -= 3f;

         // PunchStyle 1 gives death effect 1, and 2 gives 3. Any other style keeps the previous
         // damageType.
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


   void OnCollisionEnter(Collision other)
   {
      if (other.collider.CompareTag("Meteor"))
      {
         Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
         // A meteor takes 50, far above the starting life.
         enemyLife -= 50f;
         EnemyHealth();
      }
   }


   IEnumerator<float> SpriteFlash()
   {
      // Reading .material gives this renderer its own material instance. Components above 1 make
      // the sprite flare before it returns to white; this happens twice, 0.02 s apart, and then
      // the shared AtlasMaterial is put back.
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

   IEnumerator<float> PauseBlock()
   {
      // Slows the whole game to 1% for a moment and then sets the time scale to exactly 1, not to
      // whatever it was before.
      Time.timeScale = 0.01f;
      yield return Timing.WaitForSeconds(0.0005f);
      Time.timeScale = 1f;

      yield return 0;

   }


   public void EnemyHealth()
   {
      // Zero counts as dead. Death plays the chosen effect, restores the shared material, drops
      // three coins at z = -0.5, plays a sound and recycles the object, which triggers OnDisable.
      if (enemyLife <= 0)
      {
         particleCustomRef.ExplodeWarriorFX(damageType);
         thisRender.material = AtlasMaterial;
         for (var x = 1; x <= 3; x++)
         {
            GoldCoin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0f, 0f, 0f));
         }

         MasterAudio.PlaySound("Enemy Short Destroy");
         gameObject.Recycle();

      }
   }
   private void DestroyOutofScreen()
   {
      // Recycles the warrior once it is more than 10 units left of or below the camera; this is
      // checked once per second.
      if (transform.position.x < cam.transform.position.x - 10 || transform.position.y < cam.transform.position.y - 10)
      {

         gameObject.Recycle();
      }
   }


}
