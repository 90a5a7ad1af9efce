/*
 * An enemy drone that flies at a fixed speed offset from the hero and carries either a platform or
 * a bomb as its child. OnEnable picks the cargo and resets all per-spawn state. Update turns the
 * drone's distance ahead of the camera into a vertical speed, which FixedUpdate applies, and it
 * releases the cargo while that distance is in a narrow window. Bullet, hero and meteor hits lower
 * enemyLife. EnemyHealth then handles death once: it drops the cargo, plays effects, spawns coins
 * and recycles the drone. A repeating check also recycles it once it falls far behind or below the
 * camera.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class EnemyDroneCarrier : MonoBehaviour
{
	/// <summary>
	/// The camera is the reference for both the dive-and-drop distance in Update and the off-screen
	/// check.
	/// </summary>
	private GameObject cam;

	private GameData gameDataRef;

	private Rigidbody thisRigid;

	private HeroControl heroControlRef;

	private ParticleCustom particleCustomRef;

	private GameObject gameManagerRef;

	private GameObject heroRef;

	public GameObject ExplosionFlash;

	public Material AtlasMaterial;

	private SpriteRenderer thisRender;

	/// <summary>
	/// This latch makes EnemyHealth's death branch run once per enable, even if several hits land
	/// after life reaches zero. OnEnable sets it back to true.
	/// </summary>
	private bool canKill;

	private bool thisRigidJerk;

	/// <summary>
	/// Written by the last hit and passed to ExplodeDroneFX. Bullets set 2, and a hero punch sets 1
	/// or 3 from PunchStyle.
	/// </summary>
	private int damageType;

	/// <summary>
	/// Vertical speed, written by Update and applied in FixedUpdate. It keeps its last value
	/// outside the two distance bands.
	/// </summary>
	private float yValue;

	public GameObject GoldCoin;

	public GameObject RandomPlatform;

	private GameObject randomPlatformChild;

	public GameObject Bomb;

	private GameObject bombRef;

	/// <summary>
	/// Hit points. For example, with HeroAttack 1 one BulletHero2.0 hit leaves 2.7 - 2 = 0.7, and a
	/// second kills.
	/// </summary>
	private float enemyLife = 2.7f;

	/// <summary>
	/// The int overload of Random.Range excludes the max, so this is 1, 2 or 3. It shifts the dive
	/// and drop point further ahead of the camera.
	/// </summary>
	private float distanceAdd;

	/// <summary>
	/// 1 means platform cargo; any other value means bomb. Random.Range(1, 3) yields only 1 or 2.
	/// </summary>
	private int dropType;

	private GameObject dropObjectScript;

	private void Awake()
	{
		// Finds objects by name, so GameManager, Main Camera and Hero must exist in the scene when
		// the drone wakes.
		this.gameManagerRef = GameObject.Find("GameManager");
		this.cam = GameObject.Find("Main Camera");
		this.heroRef = GameObject.Find("Hero");
		this.gameDataRef = this.gameManagerRef.GetComponent<GameData>();
		this.thisRender = base.GetComponent<SpriteRenderer>();
		this.thisRigid = base.GetComponent<Rigidbody>();
		this.heroControlRef = this.heroRef.GetComponent<HeroControl>();
		this.particleCustomRef = base.GetComponent<ParticleCustom>();
	}

	private void OnEnable()
	{
		this.thisRigid.useGravity = false;
		this.thisRigid.angularVelocity = Vector3.zero;
		base.transform.eulerAngles = new Vector3(0f, 180f, 0f);
		this.yValue = 0f;
		this.canKill = true;
		this.thisRigidJerk = false;
		this.distanceAdd = Random.Range(1, 4);
		// Turns off physical contact between the hero's capsule and this drone's box collider.
		Physics.IgnoreCollision(this.heroRef.GetComponent<CapsuleCollider>(), base.GetComponent<BoxCollider>());
		this.enemyLife = 2.7f;
		// Checks every 2 seconds, first after 2 seconds, and stops in OnDisable.
		base.InvokeRepeating("DestroyOutofScreen", 2f, 2f);
		this.dropType = Random.Range(1, 3);
		if (this.dropType == 1)
		{
			this.SpawnPlatform();
		}
		else
		{
			this.SpawnBomb();
		}
	}

	private void OnDisable()
	{
		base.CancelInvoke("DestroyOutofScreen");
	}

	private void FixedUpdate()
	{
		Vector3 velocity = this.thisRigid.velocity;
		// Horizontal speed tracks HeroSpeed but is 3 lower. With HeroSpeed 8 the drone moves at 5.
		velocity.x = this.gameDataRef.HeroSpeed - 3f;
		velocity.y = this.yValue;
		this.thisRigid.velocity = velocity;
	}

	private void Update()
	{
		// Example: drone x 15, camera x 10 and distanceAdd 2 give 3, inside the dipping band.
		float distanceAhead = base.transform.position.x - this.cam.transform.position.x - this.distanceAdd;
		if (distanceAhead < 6f && distanceAhead >= 0f)
		{
			// Over 0 to 6 this runs from -2 at 0 to 0.4 at 6, so the carrier dips as it nears the
			// drop point. At distanceAhead 3 the speed is -0.8.
			this.yValue = 0.4f * distanceAhead - 2f;
		}
		// After the drone passes the point it climbs, with speed 2.4 at -6 falling to 0 as it
		// nears 0. Just above 0 the first band gives -2 instead.
		if (distanceAhead < 0f && distanceAhead >= -6f)
		{
			this.yValue = -0.4f * distanceAhead;
		}
		// DropObject runs every frame while distanceAhead stays in this half-unit window, not once.
		if (distanceAhead < 1f && distanceAhead >= 0.5f)
		{
			if (this.dropType == 1)
			{
				this.randomPlatformChild.GetComponent<PlatformRandomParent>().DropObject();
			}
			else
			{
				this.bombRef.GetComponent<BombDrop>().DropObject();
			}
		}
	}

	/// <summary>
	/// The ground count passed in is 2 to 5. After parenting, the platform hangs lower the more
	/// children it has: with 3 children its local y is -3 + 0.1 = -2.9.
	/// </summary>
	private void SpawnPlatform()
	{
		GameObject platform = this.RandomPlatform.Spawn(base.transform.position, Quaternion.Euler(0f, 0f, 0f));
		PlatformRandomParent platformParent = platform.GetComponent<PlatformRandomParent>();
		platformParent.SpawnRandomGroundCarrier(Random.Range(2, 6));
		platformParent.CheckVelocity();
		platformParent.CheckCollision();
		platform.transform.SetParent(base.gameObject.transform);
		// Takes child 0 as the cargo, so the spawned object must end up as the drone's first
		// child.
		this.randomPlatformChild = base.gameObject.transform.GetChild(0).gameObject;
		this.randomPlatformChild.transform.localPosition = new Vector3(-0.1f, -1 * this.randomPlatformChild.transform.childCount + 0.1f, 0f);
	}

	private void SpawnBomb()
	{
		// Spawns one unit below the drone and reads it back as child 0 for later DropObject calls.
		GameObject bomb = this.Bomb.Spawn(base.transform.position - Vector3.up, Quaternion.Euler(0f, 0f, 0f));
		bomb.transform.SetParent(base.gameObject.transform);
		this.bombRef = base.gameObject.transform.GetChild(0).gameObject;
	}

	private void OnTriggerEnter(Collider other)
	{
		// Any tag containing "Bullet" enters here. The hero shots subtract HeroAttack scaled by
		// the multiplier in their tag, and other bullets subtract 1. BulletDash does no damage,
		// but EnemyHealth still runs.
		if (other.tag.Contains("Bullet"))
		{
			if (other.CompareTag("BulletHero1.0"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= this.gameDataRef.HeroAttack;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletHero1.5"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= this.gameDataRef.HeroAttack * 1.5f;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletHero2.0"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= this.gameDataRef.HeroAttack * 2f;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletHero2.5"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= this.gameDataRef.HeroAttack * 2.5f;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletHero3.0"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= this.gameDataRef.HeroAttack * 3f;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon"))
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= 1f;
				this.damageType = 2;
			}
			else if (other.CompareTag("BulletDash"))
			{
				// A brief hit-stop with no damage.
				Timing.RunCoroutine(this.PauseBlock());
			}
			else
			{
				Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
				MasterAudio.PlaySound("Enemy Hurt");
				this.enemyLife -= 1f;
				this.damageType = 2;
			}
			this.EnemyHealth();
		}
		if (other.CompareTag("Hero"))
		{
			Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
			this.heroControlRef.HeroSlash();
			// 3 exceeds the starting 2.7, so hero contact alone kills a fresh drone. If PunchStyle
			// is neither 1 nor 2, damageType keeps its previous value.
			this.enemyLife -= 3f;
			if (this.heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 1)
			{
				this.damageType = 1;
			}
			else if (this.heroRef.GetComponentInChildren<HeroHands>().PunchStyle == 2)
			{
				this.damageType = 3;
			}
			this.EnemyHealth();
		}
	}

	private void OnCollisionEnter(Collision other)
	{
		if (other.collider.CompareTag("Meteor"))
		{
			Timing.RunCoroutine(this.SpriteFlash().CancelWith(base.gameObject));
			// 50 kills any drone with 50 or less life left.
			this.enemyLife -= 50f;
			this.EnemyHealth();
		}
	}

	/// <summary>
	/// The cargo is dropped before recycling so it is released rather than removed with the drone.
	/// The three coins and the flash are placed at z -0.5, and the looping "Smoking" sound is
	/// stopped.
	/// </summary>
	public void EnemyHealth()
	{
		if (this.enemyLife <= 0f && this.canKill)
		{
			if (this.dropType == 1)
			{
				this.randomPlatformChild.GetComponent<PlatformRandomParent>().DropObject();
			}
			else
			{
				this.bombRef.GetComponent<BombDrop>().DropObject();
			}
			this.canKill = false;
			this.particleCustomRef.ExplodeDroneFX(this.damageType);
			this.thisRender.material = this.AtlasMaterial;
			GameObject flash = this.ExplosionFlash.Spawn(new Vector3(base.transform.position.x, base.transform.position.y, -0.5f), Quaternion.Euler(0f, 0f, 0f));
			flash.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			for (int i = 1; i <= 3; i++)
			{
				this.GoldCoin.Spawn(new Vector3(base.transform.position.x, base.transform.position.y, -0.5f), Quaternion.Euler(0f, 0f, 0f));
			}
			base.gameObject.Recycle();
			MasterAudio.PlaySound("Short Explosion");
			MasterAudio.StopAllOfSound("Smoking");
		}
	}

	/// <summary>
	/// Below 0.5 life this moves the drone to layer 0, turns gravity on and tilts it. The int
	/// Random.Range(-100, 100) gives -100 to 99, so the z angle is 261 to 460.
	/// </summary>
	private void EnemyFall()
	{
		if (this.enemyLife <= 0.5f)
		{
			base.gameObject.layer = 0;
			base.CancelInvoke("Flying");
			MasterAudio.PlaySound("Smoking");
			this.thisRigid.useGravity = true;
			base.transform.DOLocalRotate(new Vector3(0f, 180f, 360 - Random.Range(-100, 100)), 0.2f);
			this.thisRigidJerk = true;
		}
	}

	/// <summary>
	/// Colour values of 10 brighten the sprite. It flickers three times 0.02 seconds apart, then
	/// puts AtlasMaterial back.
	/// </summary>
	private IEnumerator<float> SpriteFlash()
	{
		this.thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds(0.02f);
		this.thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds(0.02f);
		this.thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds(0.02f);
		this.thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		this.thisRender.material = this.AtlasMaterial;
		yield return 0f;
	}

	/// <summary>
	/// Drops timeScale to 0.01 for a moment, then sets it to 1 whatever it was before.
	/// </summary>
	private IEnumerator<float> PauseBlock()
	{
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds(0.0005f);
		Time.timeScale = 1f;
		yield return 0f;
	}

	private void DestroyOutofScreen()
	{
		// The drone is recycled once it is more than 10 units left of or below the camera.
		if (base.transform.position.x < this.cam.transform.position.x - 10f || base.transform.position.y < this.cam.transform.position.y - 10f)
		{
			base.gameObject.Recycle();
		}
	}
}
