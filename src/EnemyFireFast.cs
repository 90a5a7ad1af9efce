/*
 * A fast projectile that moves at HeroSpeed plus 10 along its negative right axis. It also sinks
 * at a rate set by its z rotation. On touching a platform or the hero it spawns Particle and
 * recycles, and a repeating check recycles it once it leaves the window from 10 units behind to 5
 * units ahead of the camera.
 */
using UnityEngine;

public class EnemyFireFast : MonoBehaviour
{
	public GameObject Particle;

	public GameObject ReflectedFire;

	public GameObject ReflectedSpark;

	private GameData gameDataRef;

	public GameObject gameManagerRef;

	private GameObject cam;

	private float fireRotate;

	private void Awake()
	{
		this.cam = GameObject.Find("Main Camera");
		// gameManagerRef must be assigned before Awake reads it.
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
		// eulerAngles.z is 0 to 360, so the downward drift is never negative. At z 90 it is 0.25
		// units per second along -up.
		base.transform.Translate(-base.transform.right * Time.deltaTime * (this.gameDataRef.HeroSpeed + 10f) + base.transform.eulerAngles.z / 360f * Time.deltaTime * -base.transform.up);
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
		if (base.transform.position.x > this.cam.transform.position.x + 5f || base.transform.position.x < this.cam.transform.position.x - 10f)
		{
			base.gameObject.Recycle();
		}
	}
}
