/*
 * Generates an endless side-scrolling level ahead of the camera and tracks the distance run, which
 * also schedules the boss fights. Update adds the hero's horizontal speed to GameTime each frame.
 * Through SpawnCloudGround it asks for one more ground segment whenever the camera nears lastPos.
 * SpawnGround picks a run mode and calls SpawnRandomGround or SpawnPieces, and SpawnBossGround
 * replaces them during a boss. Each tile placed by SpawnRandomGround rolls SpawnEnemy, whose
 * unlocks and odds grow with GameTime. Clouds, mountains, far backdrops and background craft come
 * from timers and from the segment step, drawn from weighted lists filled in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Positions are in column units: lastPos counts placed columns, and most new objects appear
/// spawnDistance beyond it, so ground at column 20 lands at world x 33.
/// </summary>
public class PlatformSpawner : MonoBehaviour {

	//limiter
	bool gapPrevious = true;
	bool gapPrevious2 = true;
	/// <summary>
	/// Blocks SpawnCloudGround from starting another segment until the running segment method sets
	/// it back to true as its last steps.
	/// </summary>
	private bool canSpawn = true;

	/// <summary>
	/// Current run mode: 1 and 2 build stepped ground of short or long segments, 3 builds floating
	/// pieces; it is 0 only before the first segment.
	/// </summary>
	private int spawnGroundType;
	/// <summary>
	/// Segments left in the current mode; every segment method decrements it, and SpawnGround rolls
	/// a new mode once it is zero or below.
	/// </summary>
	private int spawnCount;
	private int spawnDistance = 13;
	private bool canChangeSpawnType = false;

	/// <summary>
	/// Set when SpawnPieces widens a gap and cleared when it next places a piece, so two gaps in a
	/// row are widened only once.
	/// </summary>
	private bool afterGap;

	private PreFX preFXref;

	public List<GameObject> backgroundArrayList;
	public List<GameObject> cloudArrayList;
	public List<GameObject> cloudFarArrayList;
	public List<GameObject> farBackArrayList;

	private GameObject backgroundSpawn;
	private GameObject cloudSpawn;
	private GameObject cloudFarSpawn;

	//low priority objects
	public GameObject Cloud1, Cloud2, Cloud3, Cloud4, Cloud5, CloudFar1, CloudFar2, CloudFar3, CloudFar4, CloudFar5;
	public GameObject MountSpawner, RockSpawner;
	public GameObject FarBack1, FarBack2, FarBack3;
	/// <summary>
	/// Newest far backdrop, supplied through FarBackSetLast; SpawnFarBackground measures from its
	/// x, so it must be set before that timer reads it.
	/// </summary>
	GameObject farBackLast;

	public GameObject WhiteCube, Meteor, Sun, Flare, LensFlare;
	/// <summary>
	/// lastPos at the time of the last meteor, used to keep meteors more than ten columns apart.
	/// </summary>
	int lastMeteorXPos;

	public GameObject SpeedFX;

	public GameObject Base1, Base2; 
	private int scaleLength;

	public GameObject BackDrone, BackMothership;

	/// <summary>
	/// True while the current segment is a gap instead of ground; each segment method clears it
	/// again before returning.
	/// </summary>
	public bool Gap;

	public GameObject GroundRandomT, GroundT8, GroundT7, GroundT6, GroundT5, GroundT4, GroundT3, GroundT2, GroundT1;
	public GameObject SteelPlatformL5;
	public GameObject GroundFloat1, GroundFloat2, GroundFloat3, GroundFloat4, StoneFloat;
	public GameObject GroundFloatBroken1, GroundFloatBroken2, GroundFloatBroken3, GroundFloatBroken4;
	public GameObject HollowT2;
	public GameObject Lamp, NeedleTrap, LaserBarrier, FireTrap, CannonTrap;
	private bool firstPoint;

	public GameObject Boss;
	//spawns
	public GameObject EnemyHuman, EnemyHumanUnarmed, EnemyHumanGrenadier, EnemyDrone, EnemyHumanSenior, EnemyHumanWarrior, EnemyTile, EnemySpider, EnemyDroneCarrier, EnemyFloat;
	public GameObject AssistPlane, AssistDrone, AssistLaser;
	public GameObject HeroFirePickup;

	public GameObject ground;

	public int spawnHeight;
	private int startPos = 0;
	/// <summary>
	/// Rises by one per placed tile or gap column and is the base for almost every x position
	/// below.
	/// </summary>
	public int lastPos;
	/// <summary>
	/// Height level 0 to 8 of the last ground, 0 after a gap; it selects the next height band and
	/// sets the y of ground enemies.
	/// </summary>
	public int lastHeight;
	private float lastBackPos;

	private GameObject farBackRef;

	private int randomChoice;
	private int spawnDroneX;
	private GameObject cam;

	int bossXDisStop = 1000;//boss everytime distance === 1000;
	/// <summary>
	/// The current boss zone ends at bossXDisStop * bossCount, e.g. at 2000 for the second boss.
	/// </summary>
	int bossCount = 1;//count is times of boss

	/// <summary>
	/// True from the start of the approach, 25 short of the boss distance, until BossKilled; it
	/// switches SpawnCloudGround to boss ground.
	/// </summary>
	bool fightingBoss = false;
	/// <summary>
	/// Keeps BossHealthMove, which runs every frame at the boss distance, from scheduling more than
	/// one boss.
	/// </summary>
	bool isBossSpawned = false;

	int EnemyFloatCounter = 0;
	int EnemySpiderCounter = 0;

	/// <summary>
	/// Distance run, shown in metres. It starts at 0.1 so that its ceiling is 1: a ceiling of 0
	/// gives 0 % 975 == 0, and Update would enter the boss approach at once.
	/// </summary>
	public float GameTime = 0.1f;
	UnityEngine.UI.Text GameTimeText;
	RectTransform GameTimeTextRect;
	UnityEngine.UI.Text GameTimeMeter;
	RectTransform GameTimeTextMeterRect;

	private Rigidbody heroRigid;
	private HeroControl heroRef;
	private Vector3 v;
	private float t;
	RaycastHit hitOri2;

	//chance of enemies to come out
	public float EnemyHumanChance;
	public float EnemyWarriorChance;
	public float EnemyUnarmedChance;
	public float EnemyGrenadierChance;
	public float EnemySpiderChance;
	public float NeedleTrapChance;
	public float CannonTrapChance;
	public float FireTrapChance;
	public float LaserBarrierChance;
	public float FirePickUpChance;
	public float AssistChance;
	public float EnemyDroneChance;
	public float EnemyCarrierChance;
	public float EnemySeniorChance;
	public float EnemyTileChance;
	public float EnemyFloatChance;


	/// <summary>
	/// Starts generation at column 0 with height 4, so the first segment uses the middle height
	/// band, and starts the once-a-second SpawnBackground timer.
	/// </summary>
	void Awake () {
		cam = GameObject.Find("Main Camera");
		preFXref = GameObject.Find("OverlayFX").GetComponent<PreFX> ();
		lastPos = startPos;
		lastHeight = 4;
		spawnCount = 0;
		afterGap = false;
		firstPoint = true;

		GameTime = 0.1f;

		StartCloud ();
		StartCloudFar ();

		GameTimeText = GameObject.Find("Canvas/Game Time").GetComponent<UnityEngine.UI.Text> ();

		InvokeRepeating ("SpawnBackground", 0, 1.0f);
	
	}

	// Use this for initialization
	void Start () {
		heroRigid = GameObject.Find ("Hero").GetComponent<Rigidbody> ();
		heroRef = heroRigid.gameObject.GetComponent<HeroControl> ();

		//put objects into container
		backgroundArrayList = new List<GameObject>();
		// ChanceToAppear adds an object once per weight point, so a random index picks each object
		// in proportion to its weight; here the list holds only MountSpawner, fifty times.
		ChanceToAppear(MountSpawner, 50, backgroundArrayList);

		cloudArrayList = new List<GameObject>();
		farBackArrayList = new List<GameObject> ();

		ChanceToAppear(Cloud1, 20, cloudArrayList);
		ChanceToAppear(Cloud2, 20, cloudArrayList);
		ChanceToAppear(Cloud3, 20, cloudArrayList);
		ChanceToAppear(Cloud4, 20, cloudArrayList);
		ChanceToAppear(Cloud5, 20, cloudArrayList);
		ChanceToAppear(CloudFar1, 20, cloudFarArrayList);
		ChanceToAppear(CloudFar2, 20, cloudFarArrayList);
		ChanceToAppear(CloudFar3, 20, cloudFarArrayList);
		ChanceToAppear(CloudFar4, 20, cloudFarArrayList);
		ChanceToAppear(CloudFar5, 20, cloudFarArrayList);
		// Far backdrops weigh 34, 33 and 33 of 100 entries, so FarBack1 is picked about 34% of the
		// time.
		ChanceToAppear(FarBack1, 34, farBackArrayList);
		ChanceToAppear(FarBack2, 33, farBackArrayList);
		ChanceToAppear(FarBack3, 33, farBackArrayList);


		//Spawn a first farBack
		GameObject firstFarBack = farBackArrayList [UnityEngine.Random.Range(0, farBackArrayList.Count)];
		// The first far backdrop sits at x 0; each later one is placed 60 units past farBackLast.
		firstFarBack.Spawn(new Vector3 (0, -1f, 100), Quaternion.Euler (0,0,0));

		InvokeRepeating ("SpawnFarBackground", 0, 4.0f);
		InvokeRepeating ("SpawnSun", 0, 2f);
	}

	void OnDisable(){
		CancelInvoke ("SpawnBackground");
	}

	// Update is called once per frame
	void Update () {
		v.x = heroRigid.velocity.x;

		// Distance only counts while hero health is above 0.2; the level keeps building below
		// regardless.
		if (heroRef.HeroHealthPointRef > 0.2f) {
			// Ceilings at multiples of 975 start the approach: at GameTime 974.3 the ceiling is
			// 975 and 975 % 975 == 0, so the next branch runs; after the first boss, 1001 % 975 =
			// 26 keeps this branch until 1950.
			if ((Mathf.CeilToInt(GameTime) % (bossXDisStop-25)) > 0 && !fightingBoss) {//normal move at 25m before boss's appearance
				GameTime += heroRigid.velocity.x * Time.deltaTime * 2;
				GameTimeText.text = GameTime.ToString ("f2") + "m";
			} else if (Mathf.CeilToInt(GameTime) < bossXDisStop*bossCount) {//distance smaller than boss kill distance, add up to that
				GameTime += heroRigid.velocity.x * Time.deltaTime * 2;
				GameTimeText.text = GameTime.ToString ("f2") + "m";
				fightingBoss = true;
			} else {
				// At the boss distance the count freezes at a whole number, and BossHealthMove
				// runs each frame until BossKilled clears fightingBoss.
				GameTime = Mathf.CeilToInt (GameTime);
				GameTimeText.text = GameTime.ToString ("f0") + "m";
				BossHealthMove ();
			}
		}
		SpawnCloudGround();

	}

	/// <summary>
	/// Shows the boss health bar and schedules the boss two seconds later, once per boss.
	/// </summary>
	void BossHealthMove () {
		if(!isBossSpawned) {
			preFXref.BossHealthEnter ();
			Invoke ("SpawnBoss", 2f);
			isBossSpawned = true;
		}
	}

	void SpawnBoss () {
		MasterAudio.PlaySound ("Boss Appear");
		// Places the boss five units ahead of the hero at height 6.
		Boss.Spawn (new Vector3 (heroRef.transform.position.x+5f, 6f, -0.3f), Quaternion.Euler (0, 0, 0));
	}

	/// <summary>
	/// Entry point for the boss's death; BossKilled follows after two seconds.
	/// </summary>
	public void InvokeBossKilled () {
		Invoke ("BossKilled", 2f);
	}

	/// <summary>
	/// Adding one to GameTime, e.g. 1000 to 1001, lifts its ceiling off a multiple of 975 so
	/// Update's first branch resumes; bossCount then moves the next boss zone to 2000.
	/// </summary>
	void BossKilled () {
		fightingBoss = false;
		GameTime++;
		bossCount++;
		isBossSpawned = false;


	}

	/// <summary>
	/// Runs every frame but starts at most one segment: the camera must be no more than two units
	/// short of lastPos and canSpawn must be true. Clouds and background craft ride along with each
	/// segment.
	/// </summary>
	void SpawnCloudGround() {
		//Spawn ground
		if (cam.transform.position.x - lastPos >= -2 && canSpawn == true) {
			canSpawn = false;
			SpawnCloud ();
			SpawnFarCloud ();
			if(!fightingBoss) {
				SpawnGround ();
			} else {
				SpawnBossGround ();
			}
			SpawnBackgroundObject ();
		}

	}

	void SpawnFarBackground() {
		// Adds the next backdrop 60 units after the last once the camera is within 30 units of
		// that spot; a last backdrop at 60 gives the next at 120 once the camera passes x 90.
		if (farBackLast.transform.position.x + 60 - cam.transform.position.x <= 30) {
			GameObject farBackSpawn = farBackArrayList[Random.Range(0, farBackArrayList.Count)];
			farBackSpawn.Spawn(new Vector3 (farBackLast.transform.position.x + 60, -1f, 100), Quaternion.Euler (0,0,0));
		}

	}

	/// <summary>
	/// Records the newest far backdrop, which SpawnFarBackground places the next one from.
	/// </summary>
	public void FarBackSetLast(GameObject FarBackLastRef) {
		farBackLast = FarBackLastRef;

	}


	void SpawnSun() {

	}

	//chance to spawn with each object

	void ChanceToAppear(GameObject groundObject, int max, List<GameObject> spawnArrayList) {

		// Repeats the same reference max times; a max of 0 adds nothing, and the list must already
		// exist.
		for (int i = 1; i <= max; i++) {
			spawnArrayList.Add (groundObject);
		}
	}

	void SpawnBackground() {
		// Integer Random.Range excludes its top value, so 1 to 4 gives a one in four chance per
		// second.
		if (Random.Range(1, 5) == 1) {
			if (cam.transform.position.x - lastPos >= -3.5) {//uniform the spawn distance instead of relying on lastPos
				backgroundSpawn = backgroundArrayList [Random.Range (0, backgroundArrayList.Count)];
				backgroundSpawn.Spawn (new Vector3 (lastPos + spawnDistance, -0.5f, Random.Range (5f, 30f)), Quaternion.Euler (0, 0, 0));
			}
		}
	}

	void SpawnCloud() {
		// One segment in four gets a near cloud.
		int chance = Random.Range (1,5);
		if (chance == 1) {
			cloudSpawn = cloudArrayList [Random.Range (0, cloudArrayList.Count)];
			float depth = Random.Range (5f, 30f);
			// Farther clouds are darker: depth 5 gives brightness 1.0 and depth 30 gives 0.775,
			// applied as grey with zero hue and saturation.
			float brightness = -0.009f * depth + 1.045f;

			if(GameObject.FindGameObjectsWithTag("Cloud").Length < 20) {
				GameObject cloud = cloudSpawn.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range (6f, 9f), depth), Quaternion.Euler (0, 0, 0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0, 0, brightness);
			}
		}
	}

	void SpawnFarCloud() {
		int chance = Random.Range (1,5);
		if (chance == 1) {
			cloudFarSpawn = cloudFarArrayList [Random.Range (0, cloudFarArrayList.Count)];
			// Far clouds count the same Cloud tag with a lower limit of 12, so near clouds also
			// hold them back.
			if(GameObject.FindGameObjectsWithTag("Cloud").Length < 12) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = cloudFarSpawn.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range (10f, 13f), depth), Quaternion.Euler (0, 0, 0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0, 0, brightness);
			}
		}
	}
   	/// <summary>
   	/// Runs one segment of the current mode, first rolling a new mode if spawnCount has run out.
   	/// Range(1, 4) gives 1 to 3; before GameTime 100, mode 3 is rerolled between 1 and 2, so
   	/// floating pieces appear only from 100 on.
   	/// </summary>
   	void SpawnGround() {
		//other random walk
		if (spawnCount <= 0) {
			spawnGroundType = Random.Range (1, 4);
			if (spawnGroundType == 1) {
				// Mode 1 lasts 10 to 19 segments, mode 2 lasts 5 to 9, and mode 3 lasts 10 to 19.
				spawnCount = Random.Range (10, 20);
			}
			if (spawnGroundType == 2) {
				spawnCount = Random.Range (5, 10);
			}
			if (spawnGroundType == 3) {
				if (GameTime >= 100) {
					spawnCount = Random.Range (10, 20);
					spawnGroundType = 3;
				} else {
					spawnGroundType = Random.Range(1, 3);
					if (spawnGroundType == 1) {
						spawnCount = Random.Range (10, 20);
					}
					if (spawnGroundType == 2) {
						spawnCount = Random.Range (5, 10);
					}

				}
			}
		}

		// The widths passed here become 1 to 3 tiles for mode 1 and 7 to 13 tiles for mode 2,
		// since the tile loop runs from 1 up to less than the rolled count.
		if (spawnGroundType == 1) {
			SpawnRandomGround (2, 5);
		}
		if (spawnGroundType == 2) {
			SpawnRandomGround (8, 15);
		}
		if (spawnGroundType == 3) {
			SpawnPieces ();
		}
	

	}


	/// <summary>
	/// Builds one ground segment: it rolls a meteor, picks the next height from a band set by
	/// lastHeight, places a run of tiles at that height, then reopens canSpawn.
	/// </summary>
	void SpawnRandomGround(int min, int max) {
		SpawnMeteor ();
		//ground type count 1-5
		//group spawn count 10-20
		int spawnCount2 = Random.Range (min, max);

		if (lastHeight < 2) {
			// The low band rolls -1 to 2: half the time a gap, else height 1 or 2.
			int tempSpawnChoice = Random.Range (-1, 3);
			if (tempSpawnChoice <= 0) {
				Gap = true;
				lastHeight = 0;
			} else if (tempSpawnChoice == 1) {
				ground = GroundSelect (1);
				lastHeight = 1;
			} else if (tempSpawnChoice == 2) {
				ground = GroundSelect (2);
				lastHeight = 2;
			}
		} else if (lastHeight >= 2 && lastHeight < 5) {
			// The middle band rolls -2 to 4: 3 in 7 drop to height 1, else heights 2 to 5 each at
			// 1 in 7.
			int tempSpawnChoice = Random.Range (-2, 5);
			if (tempSpawnChoice <= 0) {
				ground = GroundSelect (1);
				lastHeight = 1;
			} else if (tempSpawnChoice == 1) {
				ground = GroundSelect (2);
				lastHeight = 2;
			} else if (tempSpawnChoice == 2) {
				ground = GroundSelect (3);
				lastHeight = 3;
			} else if (tempSpawnChoice == 3) {
				ground = GroundSelect (4);
				lastHeight = 4;
			} else if (tempSpawnChoice == 4) {
				ground = GroundSelect (5);
				lastHeight = 5;
			}
		} else if (lastHeight >= 5 && lastHeight <= 8) {
			// The high band drops to height 4 with 3 in 7, else picks heights 5 to 8 each at 1 in
			// 7.
			int tempSpawnChoice = Random.Range (-2, 5);
			if (tempSpawnChoice <= 0) {
				ground = GroundSelect (4);
				lastHeight = 4;
			} else if (tempSpawnChoice == 1) {
				ground = GroundSelect (5);
				lastHeight = 5;
			} else if (tempSpawnChoice == 2) {
				ground = GroundSelect (6);
				lastHeight = 6;
			} else if (tempSpawnChoice == 3) {
				ground = GroundSelect (7);
				lastHeight = 7;
			} else if (tempSpawnChoice == 4) {
				ground = GroundSelect (8);
				lastHeight = 8;
			}


		}

		if (!Gap) {
			// Places spawnCount2 - 1 tiles; a roll of 4 gives three tiles, each one column further
			// and each followed by an enemy roll.
			for (int i = 1; i < spawnCount2; i++) {
				GameObject randomGroundSpawn = ground.Spawn (new Vector3 (lastPos + spawnDistance, 0, 0), Quaternion.Euler (0, 0, 0));
				lastPos++;
				// A tile named Random Full(Clone) is given lastHeight and ends the loop after its
				// enemy roll, so such a segment has one tile.
				if ((randomGroundSpawn.name) == "Random Full(Clone)") {
					randomGroundSpawn.GetComponent<PlatformRandomParent> ().SpawnRandomGround (lastHeight);
				}
				SpawnEnemy ();
				if ((randomGroundSpawn.name) == "Random Full(Clone)") {
					break;
				}
			}
		}
		// Only one gap in seven takes a column; otherwise the gap adds no width and only resets
		// lastHeight to 0 for the next roll.
		if (Gap && Random.Range(1, 8) == 1) {
			lastPos++;
			Gap = false;
		} else {
			Gap = false;
		}

		// Reopening canSpawn lets a later frame start the next segment; the decrement counts down
		// the mode run.
		canSpawn = true;
		spawnCount--;
	}

	/// <summary>
	/// Builds one floating-piece segment: it picks one of nine pieces evenly, then either places it
	/// one column ahead or makes a gap.
	/// </summary>
	void SpawnPieces() {
		int spawnChoice = Random.Range (1, 10);
		if (spawnChoice == 1) {
			ground = GroundFloat1;
		} else if (spawnChoice == 2) {
			ground = GroundFloat2;
		} else if (spawnChoice == 3) {
			ground = GroundFloat3;
		} else if (spawnChoice == 4) {
			ground = GroundFloat4;
		} else if (spawnChoice == 5) {
			ground = StoneFloat;
		} else if (spawnChoice == 6) {
			ground = GroundFloatBroken1;
		} else if (spawnChoice == 7) {
			ground = GroundFloatBroken2;
		} else if (spawnChoice == 8) {
			ground = GroundFloatBroken3;
		} else if (spawnChoice == 9) {
			ground = GroundFloatBroken4;
		} 
	
		// One in three is a gap. lastHeight changes only here, to 0, so after a gap every later
		// piece uses the lowest band until stepped ground runs again.
		int tempSpawnChoice = Random.Range (0, 3);
		if (tempSpawnChoice == 0) {
			Gap = true;
			lastHeight = 0;
		} else {
			// Piece height is a whole number from the band: 0 to 3, 2 to 6 or 4 to 9.
			if (lastHeight < 2) {
				ground.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range(0, 4), 0), Quaternion.Euler (0, 0, 0));
			} else if (lastHeight >= 2 && lastHeight < 5) {
				ground.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range(2, 7), 0), Quaternion.Euler (0, 0, 0));
			} else if (lastHeight >= 5 && lastHeight <= 8) {
				ground.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range(4, 10), 0), Quaternion.Euler (0, 0, 0));
			}
			lastPos++;
			afterGap = false;
		}

		// The first gap after a piece adds 0 to 2 columns, since the loop runs one fewer times
		// than the 1 to 3 roll; a second gap in a row adds none.
		if (Gap && !afterGap) {
			// This local hides the run counter field only inside this block; the decrement below
			// still counts down the mode run.
			int spawnCount = Random.Range (1, 4);
			for (int i = 1; i < spawnCount; i++) {
				lastPos++;
			}
			Gap = false;
			afterGap = true;
		} else {
			Gap = false;
		}

		canSpawn = true;
		spawnCount--;
	}

	void SpawnMeteor() {
		// A meteor needs GameTime 200 or more, a 3 in 100 roll, and more than ten columns since
		// the last one; it appears at lastPos + 2, height 17.
		if (GameTime >= 200 && Random.Range (1, 101) <= 3 && (lastPos - lastMeteorXPos) > 10) {
			Meteor.Spawn (new Vector3 (lastPos + 2, 17, 0), Quaternion.Euler (0, 0, 0));
			lastMeteorXPos = lastPos;
		}

	}

	void SpawnLaserBarrier() {
		//direction = 1 horizontal, 2 vertical
		int randomDirection = Random.Range (1, 4), randomHeight = lastHeight;
		// Half the time, a ray cast left from the barrier spot sizes the barrier to the free
		// space; with no hit, or a hit 3 or closer, nothing is placed.
		if (Random.Range (1, 3) == 1) {
			RaycastHit hitOri;
			if (Physics.Raycast (new Vector3 (lastPos + spawnDistance-2, randomHeight + randomDirection, -0.3f), Vector3.left, out hitOri, Mathf.Infinity)) {
				if (hitOri.collider.gameObject != null && hitOri.distance > 3) {
					// From 8 units on, the length is 2 to 7; nearer, it stays below the floored
					// distance, so 5.6 gives 2 to 4.
					if (hitOri.distance >= 8) {
						GameObject laserObj = LaserBarrier.Spawn (new Vector3 (lastPos + spawnDistance-2, randomHeight + randomDirection, -0.3f), Quaternion.Euler (0, 0, 0));
						laserObj.GetComponent<LaserBarrier> ().SpawnBarrierChild (1, Random.Range (2, 8));
					} else {
						GameObject laserObj = LaserBarrier.Spawn (new Vector3 (lastPos + spawnDistance-2, randomHeight + randomDirection, -0.3f), Quaternion.Euler (0, 0, 0));
						laserObj.GetComponent<LaserBarrier> ().SpawnBarrierChild (1, Random.Range (2, Mathf.FloorToInt (hitOri.distance)));
					}
				}
			} 
		} else {
			// Otherwise the barrier sits at ground level one column further, with length 3 to 8.
			GameObject laserObj = LaserBarrier.Spawn (new Vector3 (lastPos + spawnDistance-1, randomHeight, -0.3f), Quaternion.Euler (0, 0, 0));
			laserObj.GetComponent<LaserBarrier> ().SpawnBarrierChild (2, Random.Range (3, 9));
		}
	}



	/// <summary>
	/// Maps a height level to its tile prefab. For heights 2 to 8, one roll in four picks
	/// GroundRandomT instead; height 1 never does, and any other height falls back to GroundT8.
	/// </summary>
	GameObject GroundSelect(int height) {
		GameObject groundType;
		int randomRange = 5;
		if (height == 1) {
			groundType = GroundT1;
		} else if (height == 2) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT2;
			}
		} else if (height == 3) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT3;
			}
		} else if (height == 4) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT4;
			}
		} else if (height == 5) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT5;
			}
		} else if (height == 6) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT6;
			}
		} else if (height == 7) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT7;
			}
		} else if (height == 8) {
			if (Random.Range (1, randomRange) == 1) {
				groundType = GroundRandomT;
			} else {
				groundType = GroundT8;
			}
		} else {
			groundType = GroundT8;
			Debug.Log ("Error");
		}
		return groundType;

	}





	void SpawnAbrupt(GameObject groundTxRef, GameObject groundTxMinus1Ref) {
		int spawnCount = Random.Range (5, 20);
		if (spawnCount == 1) {
			groundTxRef = GroundT2;
			groundTxMinus1Ref = GroundT1;
			for (int i = 1; i < spawnCount; i++) {
				GroundT2.Spawn (new Vector3 (lastPos + spawnDistance, 0, 0), Quaternion.Euler (0, 0, 0));
				lastPos++;
			}

		}
	}

	void SpawnBackgroundObject() {
		// Per segment, a back drone appears one time in 49 and a mothership one in 99, both at a
		// whole-number depth of 5 to 29.
		if (Random.Range (1, 50) == 1) {
			BackDrone.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range(6f, 9f), Random.Range(5, 30)), Quaternion.Euler (0,0,0));
		}
		if (Random.Range (1, 100) == 2) {
			BackMothership.Spawn (new Vector3 (lastPos + spawnDistance, Random.Range(6f, 9f), Random.Range(5, 30)), Quaternion.Euler (0,0,0));
		}

	}

	/// <summary>
	/// Rolls spawns for one placed tile. The chance fields are rewritten each call from GameTime,
	/// overwriting inspector values. Two rolls of 0 to 100 gate the ground group (36 of 101) and
	/// the air group (26 of 101); a further roll then picks a band, and later bands also need a
	/// GameTime unlock and a roll at or below a threshold that rises with GameTime.
	/// </summary>
	void SpawnEnemy() {
		EnemyHumanChance = 20;
		EnemyWarriorChance = 20;
		EnemyUnarmedChance = 15;
		EnemyGrenadierChance = 0.005f*GameTime + 55 + 2.5f;
		EnemySpiderChance = 0.003f*GameTime + 65 + 2.2f;

		NeedleTrapChance = 0.002f*GameTime + 75 + 0.6f;
		CannonTrapChance = 0.002f*GameTime + 79;
		FireTrapChance = 0.002f*GameTime + 83-1.2f;
		LaserBarrierChance = 0.002f*GameTime + 87-1.2f;
		FirePickUpChance = 3;
		AssistChance = 3;

		EnemyDroneChance = 20;
		EnemyCarrierChance = 0.01f * GameTime + 20 - 1;
		EnemySeniorChance = 0.01f * GameTime + 40 - 1;
		EnemyTileChance = 0.005f * GameTime + 60 + 8;
		EnemyFloatChance = 0.002f * GameTime + 80 - 2;

		int randomSpawnChance = Random.Range (0, 101);
		int randomSpawnChance2 = Random.Range (0, 101);
		if (randomSpawnChance <= 0*GameTime + 35) {
			int randomSpawnChance3 = Random.Range (0, 101);
			if (randomSpawnChance3 <= EnemyHumanChance) {
				EnemyHuman.Spawn (new Vector3 (lastPos + spawnDistance-1, lastHeight, -0.3f), Quaternion.Euler (0, 180, 0));
			}
			// Warriors take 21 to 40 from GameTime 200; below that these rolls spawn nothing.
			if (randomSpawnChance3 >= 21 && randomSpawnChance3 <= 40 && GameTime >= 200) {
				EnemyHumanWarrior.Spawn (new Vector3 (lastPos + spawnDistance-1, lastHeight, -0.3f), Quaternion.Euler (0, 180, 0));
			}
			if (randomSpawnChance3 >= 41 && randomSpawnChance3 <= 55) {
				EnemyHumanUnarmed.Spawn (new Vector3 (lastPos + spawnDistance-1, lastHeight, -0.3f), Quaternion.Euler (0, 180, 0));
			}
			// Grenadiers use 56 to 65, but the threshold is 57.5 + 0.005 * GameTime: at 100 only
			// 56 to 58 pass, and the full band opens at 1500.
			if (randomSpawnChance3 >= 56 && GameTime >= 100 && randomSpawnChance3 <= EnemyGrenadierChance && randomSpawnChance3 <= 65) {
				EnemyHumanGrenadier.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler (0, 180, 0));
			}
			// Spiders use 66 to 75 from GameTime 500, with 66 to 68 passing at 500; none spawns
			// while an object named Enemy Spider(Clone) exists.
			if (randomSpawnChance3 >= 66 && GameTime >= 500 && randomSpawnChance3 <= EnemySpiderChance && randomSpawnChance3 <= 75 && !GameObject.Find ("Enemy Spider(Clone)")) {
				EnemySpider.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler (0, 180, 0));
			}
			// Trap thresholds grow by 0.002 per metre: at GameTime 1000 needles pass on 76 and 77
			// and cannons on 80 and 81.
			if (randomSpawnChance3 >= 76 && GameTime >= 200 && randomSpawnChance3 <= NeedleTrapChance && randomSpawnChance3 <= 79) {
				NeedleTrap.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight + 1, -0.3f), Quaternion.Euler (0, 0, 0));
			}
			if (randomSpawnChance3 >= 80 && GameTime >= 500 && randomSpawnChance3 <= CannonTrapChance && randomSpawnChance3 <= 83) {
				CannonTrap.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight + 1, -0.3f), Quaternion.Euler (0, 0, 0));
			}
			if (randomSpawnChance3 >= (84) && GameTime >= 1100 && randomSpawnChance3 <= FireTrapChance && randomSpawnChance3 <= (87 )) {
				FireTrap.Spawn(new Vector3 (lastPos + spawnDistance-1, lastHeight+1, -0.3f), Quaternion.Euler (0,0,0));
			}
			// Fire traps and lasers unlock at 1100; at GameTime 2000 their thresholds, 85.8 and
			// 89.8, let rolls 84 to 85 and 88 to 89 pass.
			if (randomSpawnChance3 >= (88)  && GameTime >= 1100 && randomSpawnChance3 <= LaserBarrierChance && randomSpawnChance3 <= (91 )) {
				SpawnLaserBarrier ();
			}
			// Rolls of 92 to 94 drop a fire pickup and 95 to 97 an assist chosen evenly among
			// three; 98 to 100 give nothing.
			if (randomSpawnChance3 >= 92 && randomSpawnChance3 <= 94) {
				HeroFirePickup.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler(0, 0, 0));
			}
			if (randomSpawnChance3 >= 95 && randomSpawnChance3 <= 97) {
				//Assistant
				int randomAssist = Random.Range (1, 4);
				if (randomAssist == 1) {
					AssistDrone.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler(0, 0, 0));
				} else if (randomAssist == 2) {
					AssistPlane.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler(0, 0, 0));
				} else if (randomAssist == 3) {
					AssistLaser.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight, -0.3f), Quaternion.Euler(0, 0, 0));
				}
			}
		}


				//Drone
		if (randomSpawnChance2 <= 0 * GameTime + 25) {
				// Drones take 0 to 20 and spawn at height 20 just ahead of the camera rather than
				// ahead of lastPos.
				int randomSpawnChance4 = Random.Range (0, 101);
				if (randomSpawnChance4 <= 20) {
						spawnHeight = 2;
						EnemyDrone.Spawn (new Vector3 (cam.transform.position.x + Random.Range (0.5f, 4f), spawnHeight+18, -0.3f), Quaternion.Euler (0, 180, 0));
				}
			// Carriers use 21 to 40 from GameTime 600 with threshold 19 + 0.01 * GameTime, so 21
			// to 29 pass at 1000; only one exists at a time.
			if (randomSpawnChance4 >= 21 && GameTime >= 600 && randomSpawnChance4 <= EnemyCarrierChance && randomSpawnChance4 <= 40 && !GameObject.Find ("Enemy Drone Carrier(Clone)")) {
						EnemyDroneCarrier.Spawn (new Vector3 (lastPos + spawnDistance, 11, -0.3f), Quaternion.Euler (0, 180, 0));
				}
			// Seniors use 41 to 60 from GameTime 400, with 41 to 49 passing at 1000; only one at a
			// time, 1 to 3 above the ground.
			if (randomSpawnChance4 >= 41 && GameTime >= 400 && randomSpawnChance4 <= EnemySeniorChance && randomSpawnChance4 <= 60 && !GameObject.Find ("Enemy Human Senior(Clone)")) {
				EnemyHumanSenior.Spawn (new Vector3 (lastPos + spawnDistance - 1, lastHeight + Random.Range(1f, 3f), -0.3f), Quaternion.Euler (0, 180, 0));
			}
			if (randomSpawnChance4 >= 61 && GameTime >= 400 && randomSpawnChance4 <= EnemyTileChance && randomSpawnChance4 <= 80 && !GameObject.Find ("Enemy Tile(Clone)")) {
				int randomHeight = Random.Range (1, 4);
				// The bound is rerolled on every check, so i = 4 passes only half the time: three
				// tiles, sometimes four, spaced 1.5 apart.
				for (int i = 1; i < Random.Range (4, 6); i++) {
					EnemyTile.Spawn (new Vector3 (lastPos + spawnDistance - 1 + i * 1.5f, lastHeight + randomHeight, -0.3f), Quaternion.Euler (0, 0, 0));
				}
			}
			// The float threshold 78 + 0.002 * GameTime first reaches 81 at about GameTime 1500;
			// the enemy spawns at camera x + 1, below ground level.
			if (randomSpawnChance4 >= 81 && GameTime >= 1100 && randomSpawnChance4 <= EnemyFloatChance && randomSpawnChance4 <= 85 && !GameObject.Find("Enemy Float(Clone)") ) {
				EnemyFloat.Spawn(new Vector3(cam.transform.position.x + 1f, -1.5f, -0.3f), Quaternion.Euler(0, 0, 0));
			}
		}

	}

	/// <summary>
	/// Seeds the opening sky: each of the five near clouds appears with even odds at x 1.5 to 10
	/// and height 6 to 12, shaded by depth as in SpawnCloud.
	/// </summary>
	void StartCloud() {
		for (int i = 1; i < 6; i++) {
			int random = Random.Range (0, 2);
			if (i==1 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = Cloud1.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(6f,12f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==2 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = Cloud2.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(6f,12f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==3 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = Cloud3.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(6f,12f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==4 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = Cloud4.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(6f,12f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==5 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = Cloud5.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(6f,12f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
		}

	}
	/// <summary>
	/// Does the same for the five far clouds at height 10 to 13.
	/// </summary>
	void StartCloudFar() {
		for (int i = 1; i < 6; i++) {
			int random = Random.Range (0, 2);
			if (i==1 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = CloudFar1.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(10f,13f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==2 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = CloudFar2.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(10f,13f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==3 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = CloudFar3.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(10f,13f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==4 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = CloudFar4.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(10f,13f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
			if (i==5 && random == 1) {
				float depth = Random.Range (5f, 30f);
				float brightness = -0.009f * depth + 1.045f;
				GameObject cloud = CloudFar5.Spawn(new Vector3(Random.Range(1.5f,10f), Random.Range(10f,13f), depth), Quaternion.Euler (0,0,0));
				cloud.GetComponent<SpriteRenderer> ().color = Color.HSVToRGB (0f, 0f, brightness);
			}
		}

	}

	/// <summary>
	/// Builds low ground during a boss: 4 to 6 tiles of height 1 to 3, or a gap one time in four
	/// that leaves lastHeight unchanged, with no enemy or meteor rolls.
	/// </summary>
	void SpawnBossGround() {
		// Clearing spawnCount makes SpawnGround choose a new mode after the boss. The decrement
		// below leaves it at -1, which SpawnGround takes as run out too.
		spawnCount = 0;
		int spawnCount2 = Random.Range (5, 8);
		int tempSpawnChoice = Random.Range (1, 5);
		if (tempSpawnChoice == 1) {
			ground = GroundT1;
			lastHeight = 1;
		} else if (tempSpawnChoice == 2) {
			ground = GroundT2;
			lastHeight = 2;
		} else if (tempSpawnChoice == 3) {
			ground = GroundT3;
			lastHeight = 3;
		} else {
			Gap = true;
		}

		if (!Gap) {
			for (int i = 1; i < spawnCount2; i++) {
				ground.Spawn (new Vector3 (lastPos + spawnDistance, 0, 0), Quaternion.Euler (0, 0, 0));
				lastPos++;
			}
		}
		// The same gap rule as stepped ground: one gap in seven takes a column.
		if (Gap && Random.Range(1, 8) == 1) {
			lastPos++;
			Gap = false;
		} else {
			Gap = false;
		}

		canSpawn = true;
		spawnCount--;
	}

}
