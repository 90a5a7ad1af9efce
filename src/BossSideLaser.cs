using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using MovementEffects;
using DG.Tweening;

/// <summary>
/// Boss side part with a laser (BossParent.BossSideCylinder slot, child 1 above the body or child 2
/// below it, turned over). It fades in, then every few seconds charges and fires a beam along its
/// local left. It smokes at low life; on death it explodes, drops pickups and recycles itself, which
/// takes it off the boss at once.
/// </summary>
public class BossSideLaser : MonoBehaviour
{
	private GameData gameDataRef;
	private BoxCollider thisColider;
	private SpriteRenderer thisRender;

	//Flash Materials
	public List<ShaderValue> values;
	private float speed;
	private Material mat;

	//Pickups
	public GameObject Coin, Life, Fuel, SmokeFX, ExplosionFlash, ExplosionBlast;
	private GameObject SmokeFXChild;

	//attack with laser
	Sequence sideLaserAttackSequence;
	public GameObject GreenCharge, Laser;

	public float enemyLife;
	private bool canKill;

	void Awake()
	{
		gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
		thisRender = GetComponent<SpriteRenderer>();
		mat = thisRender.material;
		thisColider = GetComponent<BoxCollider>();
	}

	void OnEnable()
	{
		// The fade runs from 1 to 0 over 2 s.
		speed = 1f / 2f;
		thisColider.enabled = false;

		// A dead part leaves its smoke behind, so a part back from the pool needs a new one.
		if (SmokeFXChild == null || SmokeFXChild.transform.parent != transform)
		{
			SmokeFXChild = SmokeFX.Spawn(transform.position, Quaternion.Euler(0, 0, 0));
			SmokeFXChild.transform.SetParent(transform);
			SmokeFXChild.GetComponent<ParticleSystem>().enableEmission = false;
			SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1f;
		}

		enemyLife = 8f;
		canKill = true;

		Timing.RunCoroutine(Go().CancelWith(gameObject));
		Timing.RunCoroutine(LaserAttack().CancelWith(gameObject));
		Invoke("ActivateCollider", 3f);
	}

	void ActivateCollider()
	{
		thisColider.enabled = true;
	}

	void OnDisable()
	{
		CancelInvoke("ActivateCollider");
		CancelInvoke("SpriteFlashRed");
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Bullet"))
		{
			if (other.CompareTag("BulletDash"))
			{
				Timing.RunCoroutine(PauseBlock());
			}
			else
			{
				Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				if (other.CompareTag("BulletHero1.0")) enemyLife -= gameDataRef.HeroAttack;
				else if (other.CompareTag("BulletHero1.5")) enemyLife -= gameDataRef.HeroAttack * 1.5f;
				else if (other.CompareTag("BulletHero2.0")) enemyLife -= gameDataRef.HeroAttack * 2f;
				else if (other.CompareTag("BulletHero2.5")) enemyLife -= gameDataRef.HeroAttack * 2.5f;
				else if (other.CompareTag("BulletHero3.0")) enemyLife -= gameDataRef.HeroAttack * 3f;
				// BulletFollow, BulletCommon and any other bullet.
				else enemyLife -= 1;
			}
			EnemyHealth();
		}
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

	/// <summary>
	/// Called after every hit and by BossCommonTrigger.KillThis (life 0) when the body dies.
	/// </summary>
	public void EnemyHealth()
	{
		EnemyLowHealth();

		// Several hits in one frame kill it once.
		if (enemyLife <= 0 && canKill)
		{
			canKill = false;
			thisColider.enabled = false;
			if (sideLaserAttackSequence != null) sideLaserAttackSequence.Kill();

			ExplosionBlast.Spawn(SmokeFXChild.transform.position, Quaternion.Euler(0, 0, 0));
			GameObject ExplosionFlashRef = ExplosionFlash.Spawn(SmokeFXChild.transform.position, Quaternion.Euler(0, 0, 0));
			ExplosionFlashRef.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			// The smoke fades on its own instead of going to the pool with this part.
			SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0f;
			SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();
			SmokeFXChild.transform.parent = null;

			SpawnPickUp();
			DestroyThis();

			MasterAudio.PlaySound("Short Explosion");
			MasterAudio.StopAllOfSound("Smoking");
		}
	}

	void EnemyLowHealth()
	{
		if (enemyLife <= 3 && enemyLife > 0 && !IsInvoking("SpriteFlashRed"))
		{
			InvokeRepeating("SpriteFlashRed", 0, 0.2f);
			SmokeFXChild.GetComponent<ParticleSystem>().enableEmission = true;
			MasterAudio.PlaySound("Smoking");
		}
	}

	//ATTACK: from 3 s on, every 2 to 4 s, charge for 0.6 s and flash a beam for 0.6 s
	IEnumerator<float> LaserAttack()
	{
		yield return Timing.WaitForSeconds(3f);
		while (true)
		{
			yield return Timing.WaitForSeconds(Random.Range(2f, 4f));

			MasterAudio.PlaySound("Charge");
			GameObject greenChargeRef = GreenCharge.Spawn(transform.position - transform.right * 0.7f, Quaternion.Euler(0, 0, 0));
			greenChargeRef.transform.SetParent(transform);
			yield return Timing.WaitForSeconds(0.6f);

			// The beam grows from its right end along its local left; the lower part is turned over
			// about x, so both beams point left.
			GameObject laser = Laser.Spawn(transform.position - transform.right * 0.7f, transform.rotation);
			laser.transform.localScale = new Vector3(30f, 0f, 1f);
			laser.transform.SetParent(transform);
			MasterAudio.PlaySound("Boss Rectangle Laser");

			sideLaserAttackSequence = DOTween.Sequence();
			sideLaserAttackSequence.Append(laser.transform.DOScaleY(1f, 0.3f).SetEase(Ease.OutElastic))
				.Append(laser.transform.DOScaleY(0f, 0.3f).SetEase(Ease.OutElastic));
			yield return Timing.WaitForSeconds(0.6f);
			laser.Recycle();
		}
	}

	IEnumerator<float> Go()
	{
		float pcg = 1f;
		while (pcg > 0f)
		{
			pcg -= speed * Time.deltaTime;
			SetValue(pcg);
			yield return Timing.WaitForOneFrame;
		}
		SetValue(0f);
	}

	void SetValue(float v)
	{
		foreach (ShaderValue sv in values)
		{
			mat.SetFloat(sv.keyword, v * sv.factor);
		}
	}

	/// <summary>
	/// Recycles what is still attached (charge, beam), then this part; the pool takes it off the boss,
	/// so BossParent can count it gone.
	/// </summary>
	void DestroyThis()
	{
		// Backwards, because each recycled child leaves this transform.
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			transform.GetChild(i).Recycle();
		}
		gameObject.Recycle();
	}

	void SpawnPickUp()
	{
		for (int i = 1; i <= 3; i++)
		{
			Fuel.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			Life.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
			Coin.Spawn(new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
		}
	}
}
