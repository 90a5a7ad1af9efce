using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using MovementEffects;
using DG.Tweening;
using UnityEngine.UI;

public class BossParent : MonoBehaviour {

    //object references
    private GameObject cam;
    private Rigidbody camRigid;
    private CameraView camScript;
    private PreFX preFXref;
	private GameObject platformSpawnerRef;
	private Rigidbody thisRigid;
	private GameObject heroRef;
	private Rigidbody heroRigid;
	private HeroControl heroControlRef;
	private ParticleCustom particleCustomRef;

	//different BossBody choice
    public List<GameObject> bossBodyArrayList;
    public List<GameObject> bossSideArrayList;
    public List<GameObject> bossOuterArrayList;
    public GameObject BossBodyRectangle, BossBodyCee, BossSideCylinder, BossSideTurret, BossOuterStone, BossOuterDropper;
    //assigned boss body parts
    private GameObject bossBody, bossSideUp, bossSideDown, bossOuter;


	//tilt
	private int tiltChance;
	public bool canTilt, canTiltUp;
	private float tiltDegree;
	public float TotalRotation;
    private float TotalRotationUp;

	//object attack speed;
	private float forwardSpeed;

    //swim/fly with ping pong
    private bool thisRigidFlyPingPong;
    private float pingPongV;
    private Vector3 enemyRotation;

    //boss fly with a sequence to patrol
    private bool thisRigidFlyFwd = true;

    // Use this for initialization
    void Awake () {
        cam = GameObject.Find("Main Camera");
        camRigid = cam.GetComponent<Rigidbody>();
        camScript = cam.GetComponent<CameraView>();
        preFXref = GameObject.Find("OverlayFX").GetComponent<PreFX>();
        heroRef = GameObject.Find("Hero");
        heroRigid = heroRef.GetComponent<Rigidbody>();
        platformSpawnerRef = GameObject.Find("Platform Spawner");
        thisRigid = GetComponent<Rigidbody>();
        heroControlRef = heroRef.GetComponent<HeroControl>();
        particleCustomRef = GetComponent<ParticleCustom>();

        //instantiate list then create a list box to loop through in randomize
         bossBodyArrayList = new List<GameObject>();
         bossSideArrayList = new List<GameObject>();
         bossOuterArrayList = new List<GameObject>();

        ChanceToAppear (BossBodyRectangle, 50, bossBodyArrayList);
        ChanceToAppear (BossBodyCee, 50, bossBodyArrayList);

        ChanceToAppear(BossSideCylinder, 50, bossSideArrayList);
        ChanceToAppear(BossSideTurret, 50, bossSideArrayList);

        ChanceToAppear(BossOuterStone, 50, bossOuterArrayList);
        ChanceToAppear(BossOuterDropper, 50, bossOuterArrayList);
    }

	void OnEnable(){
        thisRigidFlyPingPong = true; //swim parent sin wave patrol
        // Camera keeps a tighter hero margin while this flag is set; DestroyThis sets the gap back
        // to 2.
        camScript.IsFightingBoss = true; //toggle in camera forward speed fighting to a tighter margin between actor
        camScript.CamHeroGap = 1.5f; //this variable controls the space between hero and something in the back (when fight boss)

        //for tilting left or right
        tiltDegree = 0;
		canTilt = true;
		canTiltUp = false;
        TotalRotationUp = 0;
        // Pooled rigidbodies keep their spin between uses, so it is cleared on enable.
        thisRigid.angularVelocity = Vector3.zero;
        TotalRotation = 0;

        GenerateParts ();
	}

    void GenerateParts(){

        //if destryed already, skip. are the children
        if (gameObject.transform.childCount == 0)
        {
            //body will always spawn first from 2 type in bodyArrayList

            //spawn 1 body
            bossBody = bossBodyArrayList[Random.Range(0, bossBodyArrayList.Count)];
            GameObject bossBodyRef = ObjectPoolExtensions.Spawn(bossBody, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
			bossBodyRef.transform.SetParent(gameObject.transform);

            //side guns
            bossSideUp = bossSideArrayList[Random.Range(0, bossSideArrayList.Count)];
            GameObject bossSideUpRef = ObjectPoolExtensions.Spawn(bossSideUp, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y+2.0f, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
            bossSideUpRef.transform.SetParent(gameObject.transform);

            bossSideDown = bossSideArrayList[Random.Range(0, bossSideArrayList.Count)];
            // Lower side part is flipped 180 degrees on Y and Z to mirror the upper one.
            GameObject bossSideDownRef = ObjectPoolExtensions.Spawn(bossSideDown, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y -2.0f, gameObject.transform.position.z), Quaternion.Euler(0, 180.0f, 180.0f));
            bossSideDownRef.transform.SetParent(gameObject.transform);

            //specials back or underbody
            bossOuter = bossOuterArrayList[Random.Range(0, bossOuterArrayList.Count)];
            GameObject bossOuterRef = ObjectPoolExtensions.Spawn(bossOuter, new Vector3(gameObject.transform.position.x+0.5f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
            bossOuterRef.transform.SetParent(gameObject.transform);
        }
    }
    /// <summary>
    /// Each part is added max times, so with both at 50 each part has an even chance; raising one
    /// count tilts the odds toward it.
    /// </summary>
    void ChanceToAppear(GameObject bodyPart, int max, List<GameObject> partList)
    {
        for (int i = 1; i <= max; i++) //add the body part max times to weight its random pick
        {
            partList.Add(bodyPart);
        }
    }
	
    void OnDisable () {
        CancelInvoke("EnemyTilt");
	}

    void Update() {
        // Oscillates between 0 and 3, so the vertical speed in FixedUpdate swings between -1.5 and
        // 1.5.
        pingPongV = Mathf.PingPong(Time.time, 3);

        //when in X distance, catch up to Hero movement.
        if ((transform.position.x - heroRigid.position.x) > 3) {
            forwardSpeed = heroRigid.velocity.x;
        } else {
            forwardSpeed = 0;
        }
    }

	void FixedUpdate () {
        //THIS PUSHES FORWARD CHECK IN BOOLEAN IF FORWARD IS ON/OFF
        if (thisRigidFlyPingPong) {
            Vector3 boostUp = thisRigid.velocity;
            boostUp.y = -1.5f + pingPongV;
            boostUp.x = forwardSpeed;
            thisRigid.velocity = boostUp;
        }
    }

	//doRotate + Enable fire
	void EnemyTilt()
	{
        //tilt chance
        if (canTilt)
        {
            // Upper bound is excluded, so the value is 1 to 14 and the tilt below happens on
            // roughly 1 in 14 calls.
            tiltChance = Random.Range(1, 15); //frequency of appearance
            if (transform.rotation.eulerAngles.z < 1) //tilt angle
            {
                tiltDegree = Random.Range(10, 40);
            }
            if (transform.rotation.eulerAngles.z > 1)
            {  
                    tiltDegree = TotalRotationUp;
            }

          
        }
        
        //tilt down and up
        
        if (Mathf.Abs(TotalRotation) < Mathf.Abs(tiltDegree))
        {
            if (transform.position.y < 13 && tiltChance == 2)//when below 13
            {

                 // Tilt is written as 360 minus the degree so the angle stays in the positive
                 // euler range.
                 thisRigid.DORotate(new Vector3(0,180,360-tiltDegree),0.2f,RotateMode.Fast);
                 canTilt = false;

            }
        }

        if (!canTilt)
        {
            // About a 1 in 29 chance per call to level out and allow a new tilt.
            if(Random.Range(1,30) == 1)
            {
                    thisRigid.DORotate(new Vector3(0, 180, 0), 0.2f, RotateMode.Fast);
                    canTilt = true;
            }
            
        }
 
    }

    public void InvokeDestroyThis()
    {
        // Delay gives child parts time to recycle before the child count is checked.
        Invoke("DestroyThis", 0.5f);
    }
	void DestroyThis (){

        camScript.CamHeroGap = 2; //this variable controls the space between hero and something in the back (when fight boss)
        preFXref.BossHealthExit();

        //if there is no kids from the parent then remove the parent
        if (gameObject.transform.childCount == 0)
        {
            //tell platform spawner the boss is killed, spawn boss check out
            platformSpawnerRef.GetComponent<PlatformSpawner>().InvokeBossKilled();
            gameObject.Recycle(); //parent will release boss
        }
	}
}
