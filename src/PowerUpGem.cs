/*
 * Keeps a power-up circling the hero and counts hits on it. OnEnable resets the orbit, sets
 * powerLife and starts a brief glow. Update places the object on its circle every frame, and
 * OnTriggerEnter flashes it and lowers powerLife, which EnemyHealth checks before spawning an
 * explosion and recycling the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;
using DarkTonic.MasterAudio;

public class PowerUpGem : MonoBehaviour {
	GameObject heroRef;
	Tweener tweener;
	SpriteRenderer thisRender;
	public Material AtlasMaterial;

	//Bullets for target
	public GameObject Fire1;
	public GameObject Explosion;
	public GameObject BlueChargeSpark;
	Tween myTween;
	Sequence moveSequence;
	float speed, width, height, timeCounter;

	public float powerLife;

	void Update(){
		// timeCounter is the angle in radians; with width and height both 1 the path is a unit
		// circle centred 0.2 left of the hero at z -1, and speed 6 makes one lap about every 1.05
		// s.
		timeCounter += Time.deltaTime * speed;

		//Lissajous style path
		var x = Mathf.Cos (timeCounter)* width + heroRef.transform.position.x - 0.2f;
		var y = Mathf.Sin (timeCounter)* height + heroRef.transform.position.y;
		var z = -1f;

		transform.localPosition = new Vector3 (x, y, z);
	}

	void Awake(){
		heroRef = GameObject.Find ("Hero");
		thisRender = GetComponent<SpriteRenderer> ();
	}

	void OnEnable(){
		speed = 6;
		width = 1;
		height = 1;
		timeCounter = 0;
		Timing.RunCoroutine(Appear().CancelWith(gameObject));
		powerLife = 5f;
	}
	
	IEnumerator<float> Appear(){
		thisRender.material.color = new Color(2f, 2f, 2f, 2f);
		thisRender.material.DOColor(new Color(1f, 1f, 1f, 1f), 1f).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds(2f);
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}

	void EnemyFire(){
	}

	void OnTriggerEnter(Collider other){
		// Tags must match exactly; each hit costs 1 of the 5 powerLife set in OnEnable.
		if (other.CompareTag ("Bullet") || other.CompareTag ("EnemyTile")) {
            Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
			powerLife -= 1;
		}
	}

	IEnumerator<float> SpriteFlash(){	
		thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(10f, 10f, 10f, 10f);
		yield return Timing.WaitForSeconds (0.02f);
		thisRender.material.color = new Color(1f, 1f, 1f, 1f);
		thisRender.material = AtlasMaterial;
		yield return 0f;
	}
		
	public void EnemyHealth(){
		// At 0 or below, for example after five hits, spawns the explosion at the current position
		// and recycles the object.
		if (powerLife <= 0) {
			Explosion.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
			gameObject.Recycle ();
		}
	}
}
