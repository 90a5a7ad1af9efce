/*
 * Drives a laser sprite that each frame casts a ray along its right axis, over its starting
 * length, against layer 10 only. If the ray meets the object named Hero while that hero's ShieldOn
 * is set, the beam is shortened to end at the hero and the child spark particle is moved there and
 * emits. In every other case the full length comes back and emission stops.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DigitalRubyShared;
using DG.Tweening;
using GameAnalyticsSDK;

public class Barrier : MonoBehaviour {

	private SpriteRenderer thisRender;
	private ParticleSystem thisParticleSystem;

	public float LaserLength;

	public GameObject BlockLaserSpark;
	private GameObject BlockLaserSparkRef;

	void Awake()
	{
		thisRender = GetComponent<SpriteRenderer> ();
		// The first child must be the spark object carrying the ParticleSystem.
		BlockLaserSparkRef = transform.GetChild (0).gameObject;
		thisParticleSystem = BlockLaserSparkRef.GetComponent<ParticleSystem> ();
		thisParticleSystem.enableEmission = false;
	}

	private Vector3 thisSize;

	void Start()
	{
		// Taken in Start, before Update can shorten the beam. Its x is both the ray length and the
		// scale restored when nothing blocks it.
		thisSize = transform.localScale;
	}

	void Update()
	{
		RaycastHit hit;
		// Shifting 1 by 10 builds a mask holding only layer 10.
		int layerMask = 1 << 10;
		Physics.Raycast (transform.position, transform.right, out hit, thisSize.x, layerMask);
		Debug.DrawLine (transform.position, hit.point, Color.black);
		if (hit.collider != null) 
		{
			if ((hit.collider.name == "Hero") && (hit.collider.gameObject.GetComponent<HeroControl>().ShieldOn)) 
			{
				// The new x scale is the distance between the two centres, so the beam stops at
				// the hero's middle.
				transform.localScale = new Vector3 (Vector3.Distance (transform.position, hit.collider.gameObject.transform.position), transform.localScale.y, 1f);
				Debug.Log ("hit");
				Spark (transform.position.x - hit.collider.transform.position.x,transform.position.y - hit.collider.transform.position.y);
			} else 
			{
				transform.localScale = thisSize;
				thisParticleSystem.enableEmission = false;
			}
		} else
		{
			transform.localScale = thisSize;
			thisParticleSystem.enableEmission = false;
		}
	}
	void Spark(float xOffset, float yOffset)
	{
		// The offsets are the barrier's position minus the hero's, so subtracting them puts the
		// spark at the hero's x and y, at the barrier's z.
		BlockLaserSparkRef.transform.position = new Vector3 (transform.position.x - xOffset, transform.position.y - yOffset, transform.position.z);
		BlockLaserSparkRef.transform.eulerAngles = new Vector3(transform.eulerAngles.z,-90,0);
		thisParticleSystem.enableEmission = true;
	}
}
