/*
 * Turns a pickup plane into an assist that follows the hero and fires at enemies, and takes damage
 * until it explodes. OnEnable resets it to an unactivated, falling pickup. Touching the hero runs
 * Activated, which switches layers, turns off hero collision, starts repeated EnemyFire rolls and
 * creates a reusable tween that Update retargets every frame. Hits go through OnTriggerEnter,
 * SpriteFlash and EnemyHealth. The flags canFire and isVulnerable stop fire bursts from
 * overlapping and stop one hit from counting many times.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class PowerUpPlane : MonoBehaviour
{
    GameObject heroRef;
    HeroControl heroControlRef;
    ParticleCustom particleCustomRef;
    Tweener tweener;
    public Material AtlasMaterial;
    SpriteRenderer thisRender;
	public GameObject Fire1;
    public GameObject Explosion;
    public GameObject BlueChargeSpark;
    public GameObject ExplosionFlash;
    bool canFire;
    bool isActivated;
    bool isVulnerable;
    Rigidbody thisRigid;
    Animator thisAnimator;
    public Sprite IdleAssistPlane;
    Vector3 randomActivatedPos;
    int followSpeedType;
    float followSpeedFloat;
    public float assistLife;

    /// <summary>
    /// A scene object named "Hero" with HeroControl must exist, or the first GetComponent call
    /// throws on a null reference.
    /// </summary>
    void Awake()
    {
        heroRef = GameObject.Find("Hero");
        heroControlRef = heroRef.GetComponent<HeroControl>();
        thisRigid = GetComponent<Rigidbody>();
        thisRender = GetComponent<SpriteRenderer>();
        thisAnimator = GetComponent<Animator>();
        particleCustomRef = GetComponent<ParticleCustom>();
    }

	void OnEnable () 
    {
        // Turns collision with the hero back on, because Activated turns it off and the object may
        // be enabled again later.
        Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<BoxCollider>(), false);
        isActivated = false;
        thisRigid.useGravity = true;
        thisAnimator.enabled = true;
        isVulnerable = true;
        // Layer 17 is the pickup state; Activated switches the plane to 18.
        gameObject.layer = 17;
        thisRender.color = new Color(1f, 1f, 1f, 1f);
	}

    void Activated()
    {
        gameObject.layer = 18;
        heroControlRef.AssistCheck();
        Physics.IgnoreCollision(heroRef.GetComponent<CapsuleCollider>(), GetComponent<BoxCollider>(), true);
        MasterAudio.PlaySound("Assist Activated");
        isActivated = true;
        thisRigid.useGravity = false;
        thisAnimator.enabled = false;
        thisRender.sprite = IdleAssistPlane;
        Timing.RunCoroutine(Appear().CancelWith(gameObject));
        // With 2 life, two bullet hits (1 each), one missile (3) or one meteor (10) bring it to
        // zero or below.
        assistLife = 2;
        // This offset from the hero is what Update chases every frame.
        randomActivatedPos = heroControlRef.AssistCheck();
        // The integer Random.Range excludes the upper bound, so this picks 1, 2 or 3 and each
        // speed band can occur.
        followSpeedType = Random.Range(1, 4);
        if (followSpeedType == 1) followSpeedFloat = Random.Range(5f, 9f);
        else if (followSpeedType == 2) followSpeedFloat = Random.Range(10f, 20f);
        else if (followSpeedType == 3) followSpeedFloat = Random.Range(30f, 45f);
        // The first roll happens at once, then one every 0.2 s, until OnDisable cancels it.
        InvokeRepeating("EnemyFire", 0, 0.2f);
        canFire = true;

        // SetSpeedBased makes followSpeedFloat units per second, not a duration.
        // SetAutoKill(false) keeps the tween alive so Update can reuse it.
        tweener = transform
            .DOMove(
                heroRef.transform.position + Vector3.up * 2f + Vector3.right * 3f, followSpeedFloat)
            .SetSpeedBased()
            .SetAutoKill(false);
    }
	void OnDisable () 
    {
        CancelInvoke("EnemyFire");
	}

    void Update()
    {
        if (isActivated)
        {
            // Passing true snaps the start to the current position, so each restart moves from
            // where the plane is toward the hero's current position plus the offset.
            tweener
                .ChangeEndValue(heroRef.transform.position + randomActivatedPos, true)
                .Restart();
        }
    }
    IEnumerator<float> Idle()
    {
        thisRender.material.color = new Color(2f, 2f, 2f, 2f);
        thisRender.material.DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetEase(Ease.Linear);
        
        yield return Timing.WaitForSeconds(2f);
        thisRender.material = AtlasMaterial;
        yield return 0;
    }

    IEnumerator<float> Appear()
    {
        // An overbright tint fades to white over 1 s. At 2 s the renderer returns to
        // AtlasMaterial.
        thisRender.material.color = new Color(2f, 2f, 2f, 2f);
        thisRender.material.DOColor(new Color(1f, 1f, 1f, 1f), 1).SetEase(Ease.Linear);

        yield return Timing.WaitForSeconds(2);
        thisRender.material = AtlasMaterial;
        yield return 0;
    }
    IEnumerator<float> SpecialFire()
    {
        // This blocks new rolls for the 0.5 s charge plus four 0.1 s gaps, about 0.9 s in all.
        canFire = false;
        MasterAudio.PlaySound("Charge");

        GameObject BlueChargeSparkRef = BlueChargeSpark.Spawn(new Vector3(transform.position.x + 0.4f, transform.position.y,0), Quaternion.Euler(0, 0, 0));
        // Parenting makes the spark move with the plane while it charges.
        BlueChargeSparkRef.transform.SetParent(gameObject.transform);
        yield return Timing.WaitForSeconds(0.5f);
        for (int i = 1; i <= 4; i++)
        {
            Fire1.Spawn(new Vector3(transform.position.x+0.4f, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0));
            yield return Timing.WaitForSeconds(0.1f);
        }
        canFire = true;
        yield return 0;
    }
	void EnemyFire()
	{
        // This gives 0 to 14. Values 0 to 2 (3 in 15) fire a single shot and 3 (1 in 15) starts a
        // burst. At five rolls a second that averages about one single shot per second.
        int chanceToFire = Random.Range(0, 15);
        if (chanceToFire <= 2 && canFire)
		{
			// Shots are spawned only while at least one object tagged "Enemy" exists.
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			if(enemies.Length > 0)
			{ 
				Fire1.Spawn(new Vector3(transform.position.x+0.4f, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0));
			}
		}
        if (chanceToFire == 3 && canFire)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            if (enemies.Length > 0)
            {
                // The tag, with this plane's own number, lets EnemyHealth kill a burst that is
                // running when this plane dies.
                Timing.RunCoroutine(SpecialFire().CancelWith(gameObject), "SpecialFire" + GetHashCode());
            }
        }
	}

	void OnTriggerEnter (Collider other) 
    {
        // isActivated makes activation happen once per enable.
        if (other.CompareTag("Hero") && !isActivated){ 
            Activated();
        }
        // Contains matches any tag with "Bullet" in it, not only one exact tag.
        if (other.tag.Contains("Bullet") && isVulnerable) {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            assistLife--;
            EnemyHealth();
        }
        if (other.name == "Enemy Missile(Clone)" && isVulnerable)
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            assistLife -= 3;
            EnemyHealth();
        }
        if (other.CompareTag("Meteor") && isVulnerable)
        {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
            assistLife -= 10;
            EnemyHealth();
        }
	}

    IEnumerator<float> SpriteFlash()
    {
        // Hits are ignored for the roughly 0.06 s of flashing, and for good once life is gone.
        isVulnerable = false;
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        thisRender.material = AtlasMaterial;
        isVulnerable = assistLife > 0;
        yield return 0;
    }
	public void EnemyHealth()
	{
		// EnemyHealth is public, so other code can also trigger this zero-life check.
		if(assistLife <= 0)
		{
            isVulnerable = false;
            Timing.KillCoroutines("SpecialFire" + GetHashCode());
            Timing.RunCoroutine(EnemyExplosion().CancelWith(gameObject));
		}
	}

    IEnumerator<float> EnemyExplosion()
    {
        // The sprite turns red over 1 s before the explosion spawns.
        thisRender.DOColor(new Vector4(1f, 0.1569f, 0.1569f, 1f), 1f).SetEase(Ease.Linear);
        yield return Timing.WaitForSeconds(1f);
        MasterAudio.PlaySound("Assist Died");
        Explosion.Spawn(transform.position, Quaternion.Euler(0, 0, 0));

        GameObject ExplosionFlashRef = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        ExplosionFlashRef.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        particleCustomRef.ExplodeAssistFX();
        
		// OnDisable stops the EnemyFire rolls, and OnEnable resets the pickup state if the object
		// is enabled again.
		gameObject.Recycle();
        thisRender.material = AtlasMaterial;
		yield return 0;
	}
}
