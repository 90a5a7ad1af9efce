using UnityEngine;

/// <summary>
/// Moves the Main Camera right on its Rigidbody at the run speed (GameData.HeroSpeed, as the hero
/// runs). Its place is CamHeroGap ahead of the hero. A hero that gets ahead of that (dash, warp,
/// teleport) pulls the camera along; one that falls behind is not waited for: HeroControl speeds
/// it up once more than 2 behind and kills it at 5.35. While IsFightingBoss the camera also slows
/// down to hold the tighter gap BossParent sets. It stops when the run ends.
/// </summary>
public class CameraView : MonoBehaviour {

	public bool IsFightingBoss;
	public float CamHeroGap = 2f;
	public float CatchUpRate = 5f; // extra speed per unit the camera is off its place

	Rigidbody thisRigid;
	Rigidbody heroRigid;
	HeroControl heroControlRef;
	GameData gameDataRef;

	void Start () {
		thisRigid = GetComponent<Rigidbody> ();
		// Moved by velocity only: no gravity, and not kinematic or the velocity would not move it.
		thisRigid.useGravity = false;
		thisRigid.isKinematic = false;
		GameObject heroRef = GameObject.Find ("Hero");
		heroRigid = heroRef.GetComponent<Rigidbody> ();
		heroControlRef = heroRef.GetComponent<HeroControl> ();
		gameDataRef = GameObject.Find ("GameManager").GetComponent<GameData> ();
	}

	void FixedUpdate () {
		Vector3 velocity = Vector3.zero;
		// Same end of run as PlatformSpawner: the camera stays where the hero fell.
		if (heroControlRef.HeroHealthPointRef > 0.2f) {
			float runSpeed = gameDataRef.HeroSpeed;
			float offPlace = heroRigid.position.x + CamHeroGap - thisRigid.position.x;
			velocity.x = runSpeed + offPlace * CatchUpRate;
			if (!IsFightingBoss) {
				velocity.x = Mathf.Max (velocity.x, runSpeed);
			}
			velocity.x = Mathf.Max (velocity.x, 0f);
		}
		thisRigid.velocity = velocity;
	}
}
