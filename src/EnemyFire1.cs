/*
 * A projectile that moves each frame along its negative right axis at HeroSpeed. It spawns
 * Particle and recycles on hitting a platform or anything hero-tagged. A repeating check recycles
 * it once it is more than 5 units ahead of or 10 behind the camera.
 */
using UnityEngine;

public class EnemyFire1 : MonoBehaviour
{
	public GameObject Particle;

	public GameObject ReflectedFire;

	public GameObject ReflectedSpark;

	private GameData gameDataRef;

	/// <summary>
	/// Public and read in Awake, so it must be assigned before the object wakes.
	/// </summary>
	public GameObject gameManagerRef;

	private GameObject cam;

	private float fireRotate;

	private void Awake()
	{
		this.cam = GameObject.Find("Main Camera");
		this.gameDataRef = this.gameManagerRef.GetComponent<GameData>();
	}

	private void OnEnable()
	{
		base.InvokeRepeating("DestroyOutofScreen", 2f, 1f);
	}

	private void OnDisable()
	{
		base.CancelInvoke("DestroyOutofScreen");
	}

	private void Update()
	{
		// Translate without a Space argument reads the vector in local axes.
		base.transform.Translate(-base.transform.right * Time.deltaTime * this.gameDataRef.HeroSpeed);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Contains matches "Hero" and also tags such as "BulletHero1.0", so hero bullets destroy
		// this shot too.
		if (other.CompareTag("Platform") || other.tag.Contains("Hero"))
		{
			this.Particle.Spawn(base.transform.position, Quaternion.Euler(0f, 270f, 0f));
			base.gameObject.Recycle();
		}
	}

	private void DestroyOutofScreen()
	{
		// Checked every second, starting 2 seconds after enable.
		if (base.transform.position.x > this.cam.transform.position.x + 5f || base.transform.position.x < this.cam.transform.position.x - 10f)
		{
			base.gameObject.Recycle();
		}
	}
}
