using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using MovementEffects;

/// <summary>
/// One emitter of a LaserBarrier, on the pooled LaserBarrierChild prefab. The barrier spawns two,
/// numbers them 1 and 2 and parents them to itself. Hero fire wears its life down; when one emitter
/// dies it tells the barrier, which drops the beam and makes the other emitter fall.
/// </summary>
public class LaserBarrierChild : MonoBehaviour
{
	GameData gameDataRef;
	Rigidbody thisRigid;
	SpriteRenderer thisRender;
	ParticleCustom particleCustomRef;

	public GameObject Coin;
	public GameObject ExplosionFlash;

	public float enemyLife;
	int childNumber;
	bool canKill;

	void Awake()
	{
		gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
		thisRigid = GetComponent<Rigidbody>();
		thisRender = GetComponent<SpriteRenderer>();
		particleCustomRef = GetComponent<ParticleCustom>();
	}

	void OnEnable()
	{
		// Pooled emitters come back with whatever life and fall they had.
		enemyLife = 3.5f;
		canKill = true;
		thisRigid.useGravity = false;
		thisRigid.isKinematic = true;
	}

	void OnDisable()
	{
		CancelInvoke("SpriteFlashRed");
	}

	public void SetChildNumber(int number)
	{
		childNumber = number;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Bullet"))
		{
			if (other.CompareTag("BulletHero1.0"))
			{
				enemyLife -= gameDataRef.HeroAttack;
			}
			else if (other.CompareTag("BulletHero1.5"))
			{
				enemyLife -= gameDataRef.HeroAttack * 1.5f;
			}
			else if (other.CompareTag("BulletHero2.0"))
			{
				enemyLife -= gameDataRef.HeroAttack * 2f;
			}
			else if (other.CompareTag("BulletHero2.5"))
			{
				enemyLife -= gameDataRef.HeroAttack * 2.5f;
			}
			else if (other.CompareTag("BulletHero3.0"))
			{
				enemyLife -= gameDataRef.HeroAttack * 3f;
			}
			else if (other.CompareTag("BulletDash"))
			{
				// A dash breaks it, as it does the other traps.
				Timing.RunCoroutine(PauseBlock());
				enemyLife -= 5f;
			}
			else
			{
				// BulletFollow, BulletCommon and any other bullet.
				enemyLife -= 1;
			}
			Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			MasterAudio.PlaySound("Enemy Hurt");
			EnemyHealth();
		}
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag("Meteor"))
		{
			Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			enemyLife -= 20;
			EnemyHealth();
		}
	}

	/// <summary>
	/// At 0 or below the emitter explodes; at 0.5 or below (where the barrier puts the survivor) it
	/// flickers red.
	/// </summary>
	public void EnemyHealth()
	{
		if (enemyLife <= 0)
		{
			// Several hits in one frame explode it once.
			if (canKill)
			{
				canKill = false;
				// Called while this emitter is still a child: the barrier acts only while it has both.
				if (transform.parent != null)
				{
					transform.parent.GetComponent<LaserBarrier>().DestroyLaser(childNumber);
				}
				particleCustomRef.ExplodeDroneFX(2);
				GameObject colorFlash = ExplosionFlash.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
				colorFlash.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				for (int i = 1; i <= 2; i++)
				{
					Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
				}
				MasterAudio.PlaySound("Short Explosion");
				DestroyThis();
			}
		}
		else if (enemyLife <= 0.5f && !IsInvoking("SpriteFlashRed"))
		{
			InvokeRepeating("SpriteFlashRed", 0, 0.2f);
		}
	}

	/// <summary>
	/// The surviving emitter drops once its beam is gone.
	/// </summary>
	public void EnemyFall()
	{
		thisRigid.isKinematic = false;
		thisRigid.useGravity = true;
	}

	/// <summary>
	/// Back to the pool, which also takes it off the barrier.
	/// </summary>
	public void DestroyThis()
	{
		gameObject.Recycle();
	}

	IEnumerator<float> SpriteFlash()
	{
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(10, 10, 10, 10);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return 0f;
	}

	void SpriteFlashRed()
	{
		Timing.RunCoroutine(SpriteFlashRedCo().CancelWith(gameObject));
	}

	IEnumerator<float> SpriteFlashRedCo()
	{
		yield return Timing.WaitForSeconds(Random.Range(0.1f, 0.5f));
		thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
		yield return Timing.WaitForSeconds(0.02f);
		thisRender.material.color = new Color(1, 1, 1, 1);
		yield return 0f;
	}

	IEnumerator<float> PauseBlock()
	{
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds(0.0005f);
		Time.timeScale = 1;
		yield return 0f;
	}
}
