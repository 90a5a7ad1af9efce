/*
 * Runs one pooled ground tile: each time it is enabled it resets its tint, row height and life,
 * then either polls a downward ray to decide whether physics moves it or, for tiles created
 * kinematic, may start a delayed sink. Hits from tagged bullets, dashes and meteors subtract life
 * through OnTriggerEnter and OnCollisionEnter, and TileHealth deactivates the tile once life
 * reaches zero. DetachFall switches it to an upward ray check and unparents it once it is actually
 * falling. OnDisable cancels every repeating invoke and the sink tween, so a reused tile starts
 * clean.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using DarkTonic.MasterAudio;

public class Platform : MonoBehaviour {

	GameObject cam;
	public GameObject GreenExplosion;
	/// <summary>
	/// Read only once in Awake, so a reused tile keeps the spawner's GameTime from when it was
	/// first created.
	/// </summary>
	public float GameTimeRef;
	private float newGameTimeRef;
	private float mediumLife = 2.4f;
	private float longLife =  4f;
	private float shortLife = 0.5f;
	public float platformLife;
	float selectedLife;
	Renderer thisRender;
	Renderer edgeRender;

	public Material AtlasMaterial;


	GameData gameDataRef;

	Rigidbody thisRigid;
	BoxCollider thisCollider;

	public bool isThisKinematic;

	bool canPause;

	/// <summary>
	/// Local row height rounded in Awake, which OnEnable restores so a tile that sank or fell comes
	/// back on its original row.
	/// </summary>
	int yPos;

	MaterialPropertyBlock props;

	RaycastHit fallHit;

	Tweener sinkTween;

	void Awake () {
		
		GameTimeRef = GameObject.Find ("Platform Spawner").GetComponent<PlatformSpawner> ().GameTime;
		thisRigid = gameObject.GetComponent<Rigidbody> ();
		thisCollider = gameObject.GetComponent<BoxCollider> ();
		thisRender = GetComponent<SpriteRenderer> ();
		edgeRender = transform.GetChild (0).GetComponent<SpriteRenderer> ();
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData> ();
		cam = GameObject.Find ("Main Camera");

		// Taken before any sinking or falling can move the tile, so it is the spawned row height.
		yPos = Mathf.RoundToInt (transform.localPosition.y);

		props = new MaterialPropertyBlock ();
		selectedLife = mediumLife;
		// Records whether the tile was authored kinematic; checkFall and checkFall2 later flip the
		// rigidbody's own flag, so this copy is what OnEnable goes by.
		if (thisRigid.isKinematic) {
			isThisKinematic = true;
		} else {
			isThisKinematic = false;
		}
	}

	void OnEnable () {
		// White is restored here because SpriteFlash is cancelled with the object and can leave
		// the bright tint on a disabled tile.
		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		edgeRender.SetPropertyBlock (props);
		transform.localPosition = new Vector3 (transform.localPosition.x, yPos, 0);
		platformLife = selectedLife;
		canPause = true;
		if (!isThisKinematic) {
			thisRigid.isKinematic = false;	
		} else {
			if (GameTimeRef > 1600) {
				newGameTimeRef = 1600;
			} else {
				newGameTimeRef = GameTimeRef;
			}
			// The lower bound is 0 * newGameTimeRef + 1 = 1, so any roll from 1 to 6 out of 1 to
			// 100 starts MoveDown, a 6 in 100 chance once GameTimeRef reaches 100.
			int rand = Random.Range (1, 101);
			if (GameTimeRef >= 100 && (0 * newGameTimeRef + 1) <= rand && rand <= 6) {
				InvokeRepeating ("MoveDown", 1f, 0.5f);
			}
		}
		InvokeRepeating ("checkFall", 0f, 0.1f);
	}
	void OnDisable () {
		CancelInvoke ("checkFall");	
		CancelInvoke ("MoveDown");	
		CancelInvoke ("detachFallRepeat");	
		CancelInvoke ("checkFall2");	
		CancelInvoke ("DestroyOutofScreen");
		// The sink is killed too, or a reused tile would be dragged on down off the row OnEnable
		// puts it on.
		sinkTween.Kill ();
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag.Contains ("Bullet")) {
			if (other.CompareTag ("BulletHero1.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				// Example: HeroAttack 1 and a BulletHero2.0 hit take 2.4 down to 0.4, so the tile
				// survives; a second such hit gives -1.6 and TileHealth removes it.
				platformLife -= gameDataRef.HeroAttack;
			} else if (other.CompareTag ("BulletHero1.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack * 1.5f;
			} else if (other.CompareTag ("BulletHero2.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack * 2;
			} else if (other.CompareTag ("BulletHero2.5")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack * 2.5f;
			} else if (other.CompareTag ("BulletHero3.0")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= gameDataRef.HeroAttack * 3;
			} else if (other.CompareTag ("BulletLaser")) {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= 3;
			} else if (other.CompareTag ("BulletDash")) {
				// Not tied to the tile with CancelWith, so time scale is still put back to 1 even
				// when this 5 point hit disables the tile.
				Timing.RunCoroutine (PauseBlock ());
				platformLife -= 5;
			} else {
				Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
				platformLife -= 1;
			}

		}

		// Runs for every trigger, but only tags containing Bullet change platformLife before it.
		TileHealth ();
	}
	void OnCollisionEnter (Collision other) {
		if (other.collider.CompareTag ("Meteor")) {
			Timing.RunCoroutine (SpriteFlash ().CancelWith (gameObject));
			platformLife -= 20;
			TileHealth ();
		}
	}
	void checkFall () {
	

		if (!isThisKinematic) {
			RaycastHit hit;
			// A Platform within 0.5 units below holds this tile still; with none, physics lets it
			// drop.
			if (Physics.Raycast (transform.position, -Vector3.up, out hit, 0.5f) && hit.collider.gameObject.CompareTag ("Platform")) {
				thisRigid.isKinematic = true;
			} else {
				thisRigid.isKinematic = false;
			}
		}
	}
	void checkFall2 () {
		RaycastHit hit;
			// After DetachFall the tile stays kinematic only while a kinematic Platform is within
			// 0.8 units above it.
			if (Physics.Raycast (transform.position, Vector3.up, out hit, 0.8f) && hit.collider.gameObject.CompareTag ("Platform") && hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic){
				thisRigid.isKinematic = true;
			} else {
				thisRigid.isKinematic = false;
			}
		
	}
	public void DetachFall () {
		// checkFall is stopped so the downward check cannot fight checkFall2, which runs every
		// 0.01 s.
		InvokeRepeating ("detachFallRepeat", 0, 0.1f);
		CancelInvoke ("checkFall");
		InvokeRepeating ("checkFall2", 0, 0.01f);
	}

	void detachFallRepeat () {
		// Unparenting waits until the tile is truly dropping faster than 0.3 units per second
		// downward.
		if (thisRigid.velocity.y < -0.3f) {
			transform.parent = null;
			InvokeRepeating ("DestroyOutofScreen", 2, 1f);
			CancelInvoke ("detachFallRepeat");
		}
	}

	void DestroyOutofScreen () {
		// Recycles once the tile is 10 units left of or below the camera, checked every second
		// after a 2 second delay.
		if (transform.position.x < cam.transform.position.x - 10 || transform.position.y < cam.transform.position.y - 10) {
			gameObject.Recycle ();
		}
	}
	IEnumerator<float> SpriteFlash() {
		thisRender.GetPropertyBlock (props);
		// Alternates between a (10,10,10,10) tint and white every 0.02 s, four bright and four
		// white steps in all, ending on white.
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (10f, 10f, 10f, 10f));
		edgeRender.SetPropertyBlock (props);

		yield return Timing.WaitForSeconds (0.02f);

		thisRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		thisRender.SetPropertyBlock (props);
		edgeRender.GetPropertyBlock (props);
		props.SetColor ("_Color", new Color (1f, 1f, 1f, 1f));
		edgeRender.SetPropertyBlock (props);

		yield return 0;
	}

	IEnumerator<float> PauseBlock() {
		// Drops time scale to 1% for a brief hit pause, then restores normal speed.
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds (0.0005f);
		Time.timeScale = 1f;
		yield return 0;
	}

	public void TileHealth () {
		if (platformLife <= 0f) {
			MasterAudio.PlaySound ("Tile Destroyed");
			GreenExplosion.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
			// The material swap and deactivation happen together, and OnDisable then cancels every
			// invoke and the sink.
			thisRender.material = AtlasMaterial;
			edgeRender.material = AtlasMaterial;
			gameObject.SetActive (false);
		}
	}
	public GameObject FallParticle;
	void MoveDown () {
		GameObject hero = GameObject.Find("Hero");
		// Random.Range with ints excludes 6, so the tile sinks when it is less than 1 to 5 units
		// ahead of the hero, or anywhere behind.
		if (transform.position.x - hero.transform.position.x < Random.Range (1, 6)) {
			float randTime = Random.Range (5f, 10f);
			// The sink and the particle share randTime and a linear ease, so they move down
			// together.
			sinkTween = transform.DOLocalMoveY (-10f, randTime, false).SetEase (Ease.Linear);
			int children = transform.parent.childCount - 1;
			// The particle starts childCount - 1 units above the tile.
			GameObject particle = FallParticle.Spawn (transform.position + (Vector3.up * children), Quaternion.Euler (270, 180, 0));
			particle.transform.DOLocalMoveY (-10f, randTime, false).SetEase (Ease.Linear);
			CancelInvoke ("MoveDown");
		}
	}
}
