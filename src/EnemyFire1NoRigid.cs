/*
 * A projectile that moves each frame along its negative right axis at HeroSpeed, in the same way
 * as the other fire types. On touching a "Platform" or "Hero" tag it spawns Particle and recycles.
 * Unlike EnemyFire1, the hero test here compares the tag exactly, so hero bullets do not stop it.
 * A repeating check every second recycles it once it is more than 5 units ahead of or 10 units
 * behind the camera.
 */
using UnityEngine;

public class EnemyFire1NoRigid : MonoBehaviour
{
	public GameObject Particle;

	public GameObject ReflectedFire;

	public GameObject ReflectedSpark;

	private GameData gameDataRef;

	/// <summary>
	/// Read in Awake, so it must be assigned before the object wakes.
	/// </summary>
	public GameObject gameManagerRef;

	private GameObject cam;

	private float fireRotate;

	[HideInInspector]
	public int shootLeftRef;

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
		// Translate without a Space argument reads this vector in local axes.
		base.transform.Translate(-base.transform.right * Time.deltaTime * this.gameDataRef.HeroSpeed);
	}

	private void FirePlay()
	{
		if (Mathf.Round(base.transform.eulerAngles.y) == 180f)
		{
			Vector3 vector = -base.transform.right * -this.gameDataRef.HeroSpeed;
		}
		if (Mathf.Round(base.transform.eulerAngles.y) == 0f)
		{
			Vector3 vector2 = -base.transform.right * -this.gameDataRef.HeroSpeed;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Platform"))
		{
			this.Particle.Spawn(base.transform.position, Quaternion.Euler(0f, 270f, 0f));
			base.gameObject.Recycle();
		}
		if (other.CompareTag("Hero"))
		{
			this.Particle.Spawn(base.transform.position, Quaternion.Euler(0f, 270f, 0f));
			base.gameObject.Recycle();
		}
	}

	private void DestroyOutofScreen()
	{
		// The first check runs 2 seconds after enable, then every second.
		if (base.transform.position.x > this.cam.transform.position.x + 5f || base.transform.position.x < this.cam.transform.position.x - 10f)
		{
			base.gameObject.Recycle();
		}
	}
}
