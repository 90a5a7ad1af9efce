/*
 * Moves and animates the hero of a side-scrolling runner and handles its health, fuel, weapons,
 * shield, dash, warp and death. Public actions such as HeroJump, HeroDash and HeroTeleport either
 * set request flags or start MEC coroutines tied to this GameObject. FixedUpdate turns those flags
 * into Rigidbody velocity changes once per physics step. Update regenerates health and fuel,
 * drains fuel while dashing and sets the catch-up speed. It then calls BarLive, which feeds the
 * HUD bars and runs the death sequence once. The flags isVulnerable, CanDash, CanDashOff and
 * ShieldOn are shared by the coroutines and collision callbacks and decide whether damage, jumps
 * and dashes apply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.UI;
using MovementEffects;
using Rand = UnityEngine.Random;

public class HeroControl : MonoBehaviour {
    private GameData gameDataRef;
    private SwipeScript swipescriptRef;
    private GameObject gameManagerRef;
    private Rigidbody thisRigid;
    private GameObject cameraRef;
    private SpriteRenderer thisRender;
    public GameObject HeroDeath;
	public GameObject HurtSpark;
	public Material AtlasMaterial;
    private Animator heroAnimator;
    private HeroGun heroGun;
    private HeroHands heroHands;
    private HeroHead heroHead;
    private HeroBody heroBody;
    /// <summary>
    /// Renderers of the four child parts. Warp, Teleport and Invulnerable flash them by setting
    /// colour components above 1 and then tweening or stepping back to plain white.
    /// </summary>
    private SpriteRenderer heroGunRenderer;
    private SpriteRenderer heroHeadRenderer;
    private SpriteRenderer heroHandsRenderer;
    private SpriteRenderer heroBodyRenderer;
    

    /// <summary>
    /// Values written to the Animator's "State" integer. changeState caches the last one sent, so
    /// asking for the current state again does nothing.
    /// </summary>
    const int STATE_RUN = 1;
    const int STATE_HIT = 2;
    const int STATE_DASH = 3;
    const int STATE_WARP = 4;
    /// <summary>
    /// Starts as STATE_RUN, which matches the value Start writes to the Animator.
    /// </summary>
    private int _currentAnimationState = STATE_RUN;

    public GameObject JumpSpark;
    public GameObject LandSpark;

    /// <summary>
    /// HeroJump recomputes canJump and canJet from its raycasts on every call. jetTime is 1 while a
    /// mid-air jet is still allowed. Each grounded HeroJump call resets it to 1, and a jet sets it
    /// to 0, so the hero gets one jet per airborne stretch.
    /// </summary>
    private bool canJump;
    private bool canJet;
    private int jetTime;
    /// <summary>
    /// Raycast results are kept in fields. hitDown is reused by every probe in HeroTeleportCo, so
    /// it only describes the last ray cast there.
    /// </summary>
    private RaycastHit hitLeft;
    private RaycastHit hitCenter;
    private RaycastHit hitRight;
    private RaycastHit hitDown;

    /// <summary>
    /// fireCurrent is the prefab HeroFireCo actually spawns. SwitchFire fills the Normal/Pro pair,
    /// and frenzy picks the Pro one. Awake calls SwitchFire(FIRE_BASIC), so any fireCurrentNormal
    /// set in the Inspector is replaced at load.
    /// </summary>
    private GameObject fireCurrent;
    public GameObject fireCurrentNormal;
    private GameObject fireCurrentPro;
    public GameObject FireBasic;
    public GameObject FireBasicPro;
    public GameObject FireV;
    public GameObject FireVPro;
    public GameObject FireShort;
    public GameObject FireShortPro;
    public GameObject FireDouble;
    public GameObject FireDoublePro;
    public GameObject FireWide;
    public GameObject FireWidePro;
    public GameObject FireLaser;
    public GameObject FireLaserPro;
    public GameObject FireSpark;
    public GameObject Grenade;
    private bool canFire;
    /// <summary>
    /// Weapon codes for SwitchFire. Only the six plain codes have working cases; FIRE_FAST and
    /// every *_PRO code leave the weapon unchanged.
    /// </summary>
    const int FIRE_BASIC = 1;
    const int FIRE_BASIC_PRO = 2;
    const int FIRE_V = 3;
    const int FIRE_V_PRO = 4;
    const int FIRE_SHORT = 5;
    const int FIRE_SHORT_PRO = 6;
    const int FIRE_LASER = 7;
    const int FIRE_LASER_PRO = 8;
    const int FIRE_DOUBLE = 9;
    const int FIRE_DOUBLE_PRO = 10;
    const int FIRE_WIDE = 11;
    const int FIRE_WIDE_PRO = 12;
    const int FIRE_FAST = 13;
    const int FIRE_FAST_PRO = 14;

    /// <summary>
    /// Current health and its cap. The cap is copied from GameData in Awake. Regeneration in Update
    /// checks with &lt;=, so a value sitting exactly at the cap still gets one more increment. For
    /// example, cap 10, health 10, rate 0.2 and deltaTime 0.02 give 10.004.
    /// </summary>
    public float HeroHealthPointRef;
    private HeroHealth HeroHealthScriptRef;
    public GameObject HeroHealthRef;
    public float HeroHealthPointFull;
    private float healthIncrement;
    /// <summary>
    /// Current fuel and its cap follow the same pattern as health. FuelCost is handed to the fuel
    /// bar alongside the value, and a jet sets it to 1.
    /// </summary>
    public float HeroFuelPointRef;
    public int Consumption;
    private HeroFuel HeroFuelScriptRef;
    public GameObject HeroFuelRef;
    public float FuelCost;
    public float HeroFuelPointFull;
    private float fuelIncrement;

    /// <summary>
    /// ShieldOn is true from the moment a shield is spawned until deactivation starts.
    /// OnTriggerEnter checks it before it checks isVulnerable.
    /// </summary>
    public GameObject HeroShield;
    public bool ShieldOn;
    private GameObject heroShieldRef;
    public GameObject ReflectedFire;
    public GameObject ReflectedSpark;

    /// <summary>
    /// isVulnerable is cleared by warp, teleport, dash and Invulnerable, and each of them sets it
    /// back to true when it finishes.
    /// </summary>
    private bool isVulnerable = true;
    private bool isWarping;
    public GameObject HeroCharge;
    public GameObject HeroArrival;
    public GameObject HeroFrenzyActivated;
    public bool IsFrenzy;
    public GameObject FrenzySpark;


    private int startCounting;

    /// <summary>
    /// Added to GameData.HeroSpeed every physics step. It is 0 normally, 0.8 while the hero is
    /// catching up to the camera, and 15 during a dash.
    /// </summary>
    private float HeroSpeedLimit;
    public GameObject cam;
    private Rigidbody camRigid;
    private PlatformSpawner platformSpawnerRef;

    /// <summary>
    /// CanDash is false only while a dash is running. Jumping, jetting and catch-up speed all
    /// require it to be true. CanDashOff is false while a short dash is waiting to end, which stops
    /// Update from starting HeroDashOff again every frame.
    /// </summary>
    public  bool CanDash;
    public bool CanDashOff;
    public GameObject DashAttack;
    private float startDashTime;
    private GhostSprites ghostFX;
    private CapsuleCollider thisCapsule;
    public Sprite DashSprite;
    public GameObject DashFlash;
    public GameObject DashSpark;
    public GameObject DashSparkFront;
    public float DashTime;

    /// <summary>
    /// Requests consumed by FixedUpdate. Every flag except HeroRigidSpeedVar clears itself after
    /// one use. HeroRigidSpeedVar stays true so that horizontal speed is forced on every step, and
    /// knockBack clears it briefly.
    /// </summary>
    bool HeroRigidJump;
    bool HeroRigidJet;
    bool HeroRigidStomp;
    bool HeroRigidStatic;
    bool HeroRigidSpeedVar = true;
    bool HeroKnockBack;

    public GameObject jetSparkOnce;
    public GameObject jetSparkOnce2;
    public GameObject jetSparkHalo;
    private GameObject jetSparkHaloRef;
    public GameObject SpeedFX;
    public GameObject Background;
    public GameObject SpeedFXWhite;
    /// <summary>
    /// Ten landing slots for assists. In AssistPosOccupied, a true entry marks a slot that
    /// AssistCheck may still hand out; AssistCheck sets it to false when it takes the slot.
    /// </summary>
    public int AssistCount;
    public Vector3[] AssistPos;
    public bool[] AssistPosOccupied;
    Vector3 chosenPos;

    Leaderboard leaderboardRef;

    public GameObject OverlayCover;

    void Awake () {
        // Scene objects are looked up by exact name. A renamed or missing object makes the
        // GetComponent calls that follow throw.
        gameManagerRef = GameObject.Find("GameManager");
        cameraRef = GameObject.Find("Main Camera");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRigid = GetComponent<Rigidbody>();
        platformSpawnerRef = GameObject.Find("Platform Spawner").GetComponent<PlatformSpawner>();
        thisRender = GetComponent<SpriteRenderer>();
        leaderboardRef = GameObject.Find("GameManager").GetComponent<Leaderboard>();
             
        // GameObject.Find only returns active objects, so the frenzy particle object must be
        // active in the scene at load. It is hidden immediately afterwards.
        FrenzySpark = GameObject.Find ("Frenzy FX Particle");
        FrenzySpark.SetActive (false);   

        // Called here before health and fuel are read from GameData, and called again by
        // HeroFrenzyDeactivate.
        gameDataRef.Ready();

        // IsFrenzy is still false at this point, so SwitchFire already selects the plain basic
        // prefab; the next line sets the same value again.
        SwitchFire (FIRE_BASIC);
        fireCurrent = fireCurrentNormal;
        thisCapsule = GetComponent<CapsuleCollider>();
        camRigid = cam.GetComponent<Rigidbody>();
        ghostFX = GetComponent<GhostSprites>();
        HeroHealthScriptRef = HeroHealthRef.GetComponent<HeroHealth>();
        // The starting value also becomes the cap, so regeneration can never raise health or fuel
        // above the level the hero started with.
        HeroHealthPointRef = gameManagerRef.GetComponent<GameData>().HeroHealthPoint;
        HeroHealthPointFull = HeroHealthPointRef;
        HeroFuelScriptRef = HeroFuelRef.GetComponent<HeroFuel>();
        HeroFuelPointRef = gameManagerRef.GetComponent<GameData>().HeroFuelPoint;
        HeroFuelPointFull = HeroFuelPointRef;
        // Each child part is found by name twice, once for its script and once for its renderer.
        // If the name is missing, Find returns null and the .gameObject access throws.
        heroGun = gameObject.transform.Find("Hero Gun").gameObject.GetComponent<HeroGun>();
        heroHands = gameObject.transform.Find("Hero Hands").gameObject.GetComponent<HeroHands>();
        heroHead = gameObject.transform.Find("Hero Head").gameObject.GetComponent<HeroHead>();
        heroBody = gameObject.transform.Find("Hero Body").gameObject.GetComponent<HeroBody>();
        heroGunRenderer = gameObject.transform.Find("Hero Gun").gameObject.GetComponent<SpriteRenderer>();
        heroHandsRenderer = gameObject.transform.Find("Hero Hands").gameObject.GetComponent<SpriteRenderer>();
        heroHeadRenderer = gameObject.transform.Find("Hero Head").gameObject.GetComponent<SpriteRenderer>();
        heroBodyRenderer = gameObject.transform.Find("Hero Body").gameObject.GetComponent<SpriteRenderer>();
        // Must run after thisRigid is assigned, because the slot positions are taken from the
        // Rigidbody's transform.
        spawnAssistPos();        
    }

    void Start () {                       
        ghostFX.enabled = false;
        swipescriptRef = GetComponent<SwipeScript>();
        heroAnimator = GetComponent<Animator>();       
        // Sets gravity for the whole physics scene, not just for this Rigidbody.
        Physics.gravity = new Vector3(0f, -30f, 0f);
        CanDash = true;
        CanDashOff = true;
        canFire = true;
        IsFrenzy = false;
        // Baseline regeneration rates: 0.5 fuel per second and no health regeneration.
        // HeroFrenzyDeactivate restores the same values.
        fuelIncrement = 0.5f;
        healthIncrement = 0f;        
        DashTime = 0f;
        isVulnerable = true;
        isWarping = false;
        heroAnimator.SetInteger("State", STATE_RUN);
    }

    void FixedUpdate () {
        if (HeroRigidJump) {
            Vector3 velocity = thisRigid.velocity;
            // Replaces the vertical velocity outright instead of adding force, so a jump gives the
            // same lift whether the hero was falling or rising.
            velocity.y = gameDataRef.HeroJumpHeight;
            thisRigid.velocity = velocity;
            HeroRigidJump = false;
        }
        if (HeroRigidJet) {
            Vector3 velocity = thisRigid.velocity;
            // A jet sets a fixed upward speed of 12, whatever GameData holds for the jump height.
            velocity.y = 12f;
            thisRigid.velocity = velocity;
            HeroRigidJet = false;
        }
        if (HeroRigidStomp) {
            thisRigid.AddForce(-transform.up * 0.0001f);
            HeroRigidStomp = false;
        }
        // Used at the start of a dash to cancel vertical motion. Gravity is switched off at the
        // same time, so the dash runs level.
        if (HeroRigidStatic) {
            Vector3 velocity = thisRigid.velocity;
            velocity.y = 0;
            thisRigid.velocity = velocity;
            HeroRigidStatic = false;
        }
        if (HeroRigidSpeedVar) {
            Vector3 velocity = thisRigid.velocity;
            // Overwrites horizontal velocity on every step, so collisions and forces cannot change
            // forward speed for long. For example, HeroSpeed 4 plus a catch-up value of 0.8 gives
            // 4.8.
            velocity.x = gameDataRef.HeroSpeed + HeroSpeedLimit;
            thisRigid.velocity = velocity;
        }
        if (HeroKnockBack) {
            // knockBack is started from here and not from the trigger callback that sets the flag.
            Timing.RunCoroutine (knockBack ().CancelWith (gameObject));
            HeroKnockBack = false;
        }
    }

    /// <summary>
    /// Stops the forced forward speed and zeroes x velocity, which holds the hero back for 0.07 s.
    /// After that, FixedUpdate resumes driving x velocity.
    /// </summary>
    private IEnumerator<float> knockBack () {
        HeroRigidSpeedVar = false;
        Vector3 velocity = thisRigid.velocity;
        velocity.x = 0f;
        thisRigid.velocity = velocity;
        thisRigid.AddForce (-0.00004f, 0f, 0f);        
        yield return Timing.WaitForSeconds (0.07f);
        HeroRigidSpeedVar = true;

        yield return 0;
    }

    void Update () {
        // Runs first, so a death detected here disables this component. The rest of this frame's
        // Update still runs.
        BarLive ();
        // Regeneration is scaled by deltaTime, so the rates are per second.
        if (HeroFuelPointRef <= HeroFuelPointFull) {
            HeroFuelPointRef += fuelIncrement * Time.deltaTime;            
        }
        if (HeroHealthPointRef <= HeroHealthPointFull) {            
            HeroHealthPointRef += healthIncrement * Time.deltaTime;
        }

        HeroSpeedControl();
        // The "l" key sets both values to 500, above their caps. Regeneration then stops until
        // they fall back below the caps.
        if (Input.GetKeyDown("l")){
            HeroHealthPointRef = 500;
            HeroFuelPointRef = 500;
        }
        if(Input.GetKeyDown("w")){
            HeroTeleport();
        }
        // While dashing, fuel drains by 0.2 per frame, not per second. At 60 fps that is 12 fuel
        // per second.
        if (!CanDash && HeroFuelPointRef > 0){
            HeroFuelPointRef -= .2f;
        }
        // Ends the dash automatically once fuel runs out. CanDashOff keeps this from starting a
        // second HeroDashOff while a short dash is still waiting to end.
        if(HeroFuelPointRef <= 0  && CanDashOff && !CanDash){
            HeroDashOff();
        }        
    }

    void changeState(int state) {
        if (_currentAnimationState == state) return;

        switch (state) {
            case STATE_HIT:
                heroAnimator.SetInteger("State", STATE_HIT);
                break;
            case STATE_RUN:
                heroAnimator.SetInteger("State", STATE_RUN);
                break;
            case STATE_DASH:
                heroAnimator.SetInteger("State", STATE_DASH);
                break;
            case STATE_WARP:
                heroAnimator.SetInteger("State", STATE_WARP);
                break;
        }
        _currentAnimationState = state;
    }

    public void HeroJump(){
        // Three downward rays are cast at 0.6 behind, at the centre and at 0.1 ahead of the hero.
        // The first ray that hits a Platform closer than 0.7 counts as ground, resets the jet and
        // restores normal animation speed. If the first collider a ray hits is not a Platform,
        // that ray fails.
        if (Physics.Raycast(transform.position + Vector3.left * 0.6f, -Vector3.up, out hitLeft) &&
                hitLeft.collider.gameObject.CompareTag("Platform") && hitLeft.distance < 0.7f) {
            canJump = true;
            canJet = false;
            jetTime = 1;
            heroAnimator.speed = 1;
        }
        else if (Physics.Raycast(transform.position, -Vector3.up, out hitCenter) &&
                hitCenter.collider.gameObject.CompareTag("Platform") && hitCenter.distance < 0.7f) {
            canJump = true;
            canJet = false;
            jetTime = 1;
            heroAnimator.speed = 1;
        }
        else if (Physics.Raycast(transform.position + Vector3.right * 0.1f, -Vector3.up, out hitRight) &&
                hitRight.collider.gameObject.CompareTag("Platform") && hitRight.distance < 0.7f) {
            canJump = true;
            canJet = false;
            jetTime = 1;
            heroAnimator.speed = 1;
        }
        else {
            canJump = false;
            canJet = true;
        }        
        // A jump needs ground under the hero and no dash running.
        if (canJump && !canJet && CanDash){
            HeroRigidJump = true;
            JumpSpark.Spawn (new Vector3 (transform.position.x, transform.position.y - 0.6f, -1), Quaternion.Euler (0, 0, 0));
            MasterAudio.PlaySound ("Hero Jump");
        }
        // A jet needs the hero to be airborne, the jet unused since the last grounded call, at
        // least 1 fuel and no dash running. It costs 1 fuel. For example, 1.3 fuel becomes 0.3,
        // and the next jet needs both a landing and regeneration back to 1.
        if (!canJump && canJet && jetTime == 1 && HeroFuelPointRef >= 1 && CanDash){
            HeroRigidJet = true;
            jetTime = 0;
            Timing.RunCoroutine (JetSparkPlay (270, 180, 0, -10).CancelWith (gameObject));
            HeroFuelPointRef -= 1;
            FuelCost = 1;
            MasterAudio.PlaySound ("Hero Jet");
            MasterAudio.PlaySound ("Hero Jet 2");
        }
    }
    public void HeroStomp(){
        // Adds a tiny downward force on the next physics step.
        HeroRigidStomp = true;
    }

    /// <summary>
    /// Spawns the jet effects 0.05 s apart. The halo is parented to the hero so it follows the
    /// movement. HeroJump passes 270, 180, 0 and -10 as the angles.
    /// </summary>
    private IEnumerator<float> JetSparkPlay (float rotationX, float rotationY, float rotationZ, float rotationZ2) {
        
        JumpSpark.Spawn (new Vector3 (transform.position.x, transform.position.y - 0.6f, -1), Quaternion.Euler (0, 0, 0));
        yield return Timing.WaitForSeconds (0.05f);
		jetSparkOnce.Spawn (new Vector3 (transform.position.x - 0.3f, transform.position.y - 0.3f, transform.position.z), Quaternion.Euler (rotationX, rotationY, rotationZ));
        yield return Timing.WaitForSeconds (0.05f);
        jetSparkOnce2.Spawn (new Vector3 (transform.position.x - 0.3f, transform.position.y - 0.3f, transform.position.z), Quaternion.Euler (rotationX, rotationY, rotationZ));
        jetSparkHaloRef = jetSparkHalo.Spawn (new Vector3 (transform.position.x - 0.5f, transform.position.y - 0.7f, 1), Quaternion.Euler (0, 0, rotationZ2));
        jetSparkHaloRef.transform.SetParent (gameObject.transform);
        yield return 0;
    }
    public void HeroFire(){   
        Timing.RunCoroutine(HeroFireCo().CancelWith(gameObject));
    }

    private IEnumerator<float> HeroFireCo(){
        // canFire gives a 0.05 s cooldown. A call during the cooldown spawns nothing but sets
        // canFire back to true, so the call after it fires even if the cooldown has not finished.
        if (canFire){
            heroGun.Shoot();
            heroHands.Shoot();
            // The projectile appears 0.5 ahead of the hero, 0.08 lower and 0.1 closer to the
            // camera on z.
            fireCurrent.Spawn(new Vector3 (gameObject.transform.position.x + .5f, gameObject.transform.position.y -0.08f, gameObject.transform.position.z - .1f), Quaternion.Euler(0, 0, 0));
            canFire = false;
            yield return Timing.WaitForSeconds(0.05f);
            canFire = true;
        }
        else {
            canFire = true;
        }
        yield return 0;
    }

    public void HeroActivateShield(bool playForward){
        // Spawns a shield only when none exists yet, and parents it so it moves with the hero.
        if (playForward && !heroShieldRef) {
            heroShieldRef = HeroShield.Spawn(new Vector3(transform.position.x,transform.position.y,transform.position.z), Quaternion.Euler(0,0,0));
            heroShieldRef.transform.SetParent(gameObject.transform);
            ShieldOn = true;
        }

        // Deactivation moves and turns the shield, switches its animator to state 2 and then polls
        // every 0.3 s until the shield can be recycled.
        if (!playForward && heroShieldRef) {
            ShieldOn = false;
            heroShieldRef.transform.localPosition = new Vector3(0.2f, 0f, -.45f);
            heroShieldRef.transform.localEulerAngles = new Vector3 (0,180,0);
            heroShieldRef.GetComponent<Animator>().SetInteger("Shield State", 2);
            heroShieldRef.GetComponent<HeroShield>().shieldDeactivate();
            InvokeRepeating ("HeroDeactivateShield", 0.3f, 0.3f);
        }
    }

    private void HeroDeactivateShield () {
        // Recycling waits until the shield's animator is in one of the two named states. Clearing
        // heroShieldRef afterwards is what allows HeroActivateShield to spawn a new shield.
        // CancelInvoke by name stops every pending repeat, including any added by repeated
        // deactivation requests.
        if (heroShieldRef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hero Shield Deactivation") || heroShieldRef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hero Shield Activation")) {
            CancelInvoke ("HeroDeactivateShield");
            heroShieldRef.Recycle();            
            heroShieldRef = null;
        }
        else {
            
        }        
    }

    public void HeroSlash(){        
        // Only plays the part animations; no damage or projectile is created here.
        heroHands.Slash();
        heroHead.Slash();
        heroGun.Shoot();
    }

    public void HeroWarp(){   
        Timing.RunCoroutine(HeroWarpCo().CancelWith(gameObject));
    }

    private IEnumerator<float> HeroWarpCo(){
        // For the 0.8 s charge the hero is kinematic and cannot be hurt. Meanwhile its sprite
        // colour is tweened up to 5 on each channel, beyond plain white.
        changeState(STATE_WARP);
        isWarping = true;
        thisRigid.isKinematic = true;
        isVulnerable = false;
        MasterAudio.PlaySound ("Charge");
        HeroCharge.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
        thisRender.material.color = new Vector4(1,1,1,1);
        thisRender.material.DOColor (new Vector4(5,5,5,5), 0.8f).SetEase (Ease.InBack);
        yield return Timing.WaitForSeconds(.8f);
        // The white streak is parented to the camera, so it slides across the view even though the
        // camera is moving.
        GameObject SpeedFXWhiteRef = SpeedFXWhite.Spawn (new Vector3 (cam.transform.position.x + 20, cam.transform.position.y, -1), Quaternion.Euler (0, 0, 0));
        SpeedFXWhiteRef.transform.SetParent (cam.transform);
        SpeedFXWhiteRef.transform.DOLocalMoveX (-50, 0.75f);
        Background.GetComponent<SpriteRenderer>().DOColor (new Vector4 (0, 0, 0, 1), 0.2f).SetEase (Ease.InQuart);
        transform.DOScaleX (0, 0.2f).SetEase (Ease.InElastic);
        transform.DOScaleY (0, 0.2f).SetEase (Ease.InElastic);        
        yield return Timing.WaitForSeconds(.3f);        
        // Moves the hero 50 units ahead to a fixed height of 5 and z 0, while its scale is at
        // zero.
        this.transform.position = new Vector3 (this.transform.position.x + 50, 5, 0);        
        transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
        transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);
        Background.GetComponent<SpriteRenderer>().DOColor (new Vector4 (0, 0, 0, 0), 0.35f).SetEase (Ease.InQuart);
        HeroArrival.Spawn (transform.position, Quaternion.Euler (0, 90, 0));
        changeState(STATE_RUN);
        thisRigid.isKinematic = false;
        isVulnerable = true;
        isWarping = false;
        // Child parts start at colour 10 and fade to 1 over 1 s. Physics and vulnerability are
        // already restored at this point, about 1.1 s after the warp began.
        heroGunRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroHeadRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroHandsRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroBodyRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroGunRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 1f).SetEase (Ease.OutExpo);
        heroHeadRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 1f).SetEase (Ease.OutExpo);
        heroHandsRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 1f).SetEase (Ease.OutExpo);
        heroBodyRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 1f).SetEase (Ease.OutExpo);  
        thisRender.material.color = new Vector4 (1, 1, 1, 1);      
        yield return 0;
    }

    public void HeroTeleport(){
        Timing.RunCoroutine (HeroTeleportCo().CancelWith (gameObject));
    }

    private IEnumerator<float> HeroTeleportCo(){
        // Works like the warp, with a shorter 0.1 s charge and no streak effect. The hero lands
        // near the camera instead of 50 units ahead.
        changeState(STATE_WARP);
        isWarping = true;
        thisRigid.isKinematic = true;
        isVulnerable = false;       
        // Only colliders on layer 9 can stop the landing probes.
        int layerMask = 1 << 9;
        thisRender.material.color = new Vector4 (1, 1, 1, 1);
        thisRender.material.DOColor (new Vector4 (5, 5, 5, 5), 0.1f).SetEase (Ease.InBack);
        yield return Timing.WaitForSeconds(.1f);       

        transform.DOScaleX (0, 0.2f).SetEase (Ease.InElastic);
        transform.DOScaleY (0, 0.2f).SetEase (Ease.InElastic);
        yield return Timing.WaitForSeconds(.3f);

        // Floors the camera x and adds 2. For example, a camera at x 37.6 gives a first candidate
        // column of 39.
        int camXPos = Mathf.FloorToInt (cameraRef.transform.position.x) + 2;        
        // Candidate columns are tried in the order 0, +1, -1, +2, -2, +3, -3, +4, -4 around two
        // units ahead of the camera. The first column with a Platform less than 12 units below y
        // 13 on layer 9 wins. If none matches, the hero reappears over the first column at y 8.
        if (Physics.Raycast (new Vector3 (camXPos, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
           hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            // The landing height is 13 minus the whole-unit distance to the platform top, since
            // the ray starts at y 13. Example: a hit at distance 9.4 gives y = 13 - 9 = 4, up to
            // one unit above the surface so the hero drops onto it.
            transform.position = new Vector3 (camXPos, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos + 1, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                  hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos + 1, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos - 1, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos - 1, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos + 2, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos + 2, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos - 2, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos - 2, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos + 3, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos + 3, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos - 3, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos - 3, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos + 4, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos + 4, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else if (Physics.Raycast (new Vector3 (camXPos - 4, 13, 0), -Vector3.up, out hitDown, Mathf.Infinity, layerMask) &&
                   hitDown.collider.gameObject.CompareTag ("Platform") && hitDown.distance < 12f) {
            transform.position = new Vector3 (camXPos - 4, 13 - Mathf.FloorToInt (hitDown.distance), 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        } else {
            // With no platform found, the hero reappears at height 8 over the first candidate
            // column and falls from there.
            transform.position = new Vector3 (camXPos, 8, 0);
            transform.DOScaleX (1, 0.2f).SetEase (Ease.OutElastic);
            transform.DOScaleY (1, 0.2f).SetEase (Ease.OutElastic);

        }
        MasterAudio.PlaySound ("Teleport");
        // Plays the short time slowdown on arrival.
        Timing.RunCoroutine (PauseBlock ().CancelWith (gameObject));
        HeroArrival.Spawn (transform.position, Quaternion.Euler (0, 90, 0));
        changeState (STATE_RUN);
        // Physics resumes at once, but isVulnerable stays false for one more second.
        thisRigid.isKinematic = false;
        isWarping = false;
        heroGunRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroHeadRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroHandsRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroBodyRenderer.material.color = new Vector4 (10, 10, 10, 10);
        heroGunRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 2f).SetEase (Ease.OutExpo);
        heroHeadRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 2f).SetEase (Ease.OutExpo);
        heroHandsRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 2f).SetEase (Ease.OutExpo);
        heroBodyRenderer.material.DOColor (new Vector4 (1, 1, 1, 1), 2f).SetEase (Ease.OutExpo);  
        yield return Timing.WaitForSeconds(1f);
        isVulnerable = true;      
        yield return 0;
    }

    public void HeroFrenzyActivate(){        
        // Frenzy switches to the Pro projectile, raises fuel regeneration to 2 per second and
        // health regeneration to 0.2 per second, and sets HeroSpeed to 4. HeroAttack is multiplied
        // by 1.5, so calling this again during frenzy multiplies it again: 10 becomes 15, then
        // 22.5.
        HeroFrenzyActivated.Spawn(new Vector3(transform.position.x-.2f, transform.position.y - 1.5f, -1), Quaternion.Euler(0,0,0));
        fireCurrent = fireCurrentPro;
        IsFrenzy = true;
        ghostFX.enabled = true;
        fuelIncrement = 2f; 
        healthIncrement = .2f;     
        gameDataRef.HeroSpeed = 4;
        gameDataRef.HeroAttack *= 1.5f;
        MasterAudio.PlaySound ("Hero Frenzy Activated");
        MasterAudio.PlaySound ("Hero Frenzy Running 2");
        FrenzySpark.SetActive (true);
    }

    public void HeroFrenzyDeactivate(){
        // Restores the plain projectile and the regeneration rates set in Start. This method does
        // not itself undo the HeroSpeed and HeroAttack changes; it calls GameData.Ready last.
        fireCurrent = fireCurrentNormal;
        IsFrenzy = false;
        fuelIncrement = 0.5f;
        healthIncrement = 0f;        
        MasterAudio.FadeOutAllOfSound("Hero Frenzy Running 2", .5f);
        FrenzySpark.SetActive (false);
        gameDataRef.Ready();
    }
    public void SwitchFire(int fireNo)
    {
        // Each case replaces both prefabs of the pair and then picks the one matching IsFrenzy. A
        // weapon change during frenzy therefore takes effect at once as the Pro version.
        switch (fireNo) {
             case FIRE_BASIC:
				fireCurrentNormal = FireBasic;
                fireCurrentPro = FireBasicPro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_V:
				fireCurrentNormal = FireV;
                fireCurrentPro = FireVPro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_SHORT:
				fireCurrentNormal = FireShort;
                fireCurrentPro = FireShortPro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_LASER:
				fireCurrentNormal = FireLaser;
                fireCurrentPro = FireLaserPro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_DOUBLE:
				fireCurrentNormal = FireDouble;
                fireCurrentPro = FireDoublePro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_WIDE:
				fireCurrentNormal = FireWide;
                fireCurrentPro = FireWidePro;
                if (IsFrenzy) {
					fireCurrent = fireCurrentPro;
				} else {
					fireCurrent = fireCurrentNormal;
				}
                break;
            case FIRE_FAST:
            break;
        }
    }
    public void Shield(){
        
    }

    private IEnumerator<float> HeroGrenade(){ // unused
        while (true) {
            if (Input.GetKeyDown ("x") & startCounting == 0) {
                startCounting = 1;
            }
            if (startCounting == 1) {
                gameDataRef.timeCount += Time.deltaTime;
                if (Input.GetKeyUp ("x")) {
                    Grenade.Spawn(new Vector3 (transform.position.x + 0.3f, transform.position.y,transform.position.z), Quaternion.Euler(0,0,0));
                    startCounting = 0;
                }
                if (gameDataRef.timeCount > 0.5f) {
                    Grenade.Spawn(new Vector3 (transform.position.x +0.3f, transform.position.y,transform.position.z), Quaternion.Euler(0,0,0));
                    startCounting = 3;
                    startCounting = 0;
                }
            }
            yield return 0;
        }
    }
    //HERO DASH();
    public void HeroDash(){
        Timing.RunCoroutine(HeroDashCo().CancelWith(gameObject));
    }

    private IEnumerator<float> HeroDashCo(){
        // The dash requires at least 1 fuel and no dash already running, but it does not spend
        // fuel up front; Update drains fuel every frame while CanDash is false. startDashTime is
        // kept so HeroDashOffCo can measure how long the dash lasted.
        if (HeroFuelPointRef >= 1 && CanDash){
            MasterAudio.PlaySound ("Dash");
            CanDash = false;
            startDashTime = Time.time;
            ghostFX.enabled = true;  
			isVulnerable = false;           
            GameObject DashSparkFrontRef = DashSparkFront.Spawn (new Vector3 (transform.position.x + 2, transform.position.y, -1), Quaternion.Euler (0, 0, 0));
            // Both dash effects are parented to the hero so they travel with it. HeroDashOffCo
            // finds the attack object by its instantiated name to remove it.
            DashSparkFrontRef.transform.SetParent (gameObject.transform); 
			GameObject DashAttackRef = DashAttack.Spawn (new Vector3(gameObject.transform.position.x + .5f, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0,0,0));
			DashAttackRef.transform.SetParent (gameObject.transform);
            changeState(STATE_DASH);
            // The dash zeroes vertical speed, adds 15 to forward speed, turns off gravity and
            // disables the capsule. With the capsule off, neither platforms nor triggers touch the
            // hero until the dash ends.
            HeroRigidStatic = true;            
            HeroSpeedLimit = 15;
            thisRigid.useGravity = false;
            thisCapsule.enabled = false;
        }
        yield return 0;
    }

    public void HeroDashOff(){
        Timing.RunCoroutine(HeroDashOffCo().CancelWith(gameObject));
    }

    private IEnumerator<float> HeroDashOffCo(){
        // If the dash lasted under 0.1 s, ending it is delayed by another 0.07 s, and CanDashOff
        // stays false so Update does not request it again meanwhile.
        DashTime = Time.time - startDashTime;
        startDashTime = 0;
        if (DashTime < 0.1f) {
            CanDashOff = false;
            yield return Timing.WaitForSeconds (.07f);
        }
        thisRigid.useGravity = true;
        thisCapsule.enabled = true;        
        // Finds the attached attack object by its clone name and recycles it. If none is found,
        // nothing is recycled.
        if (gameObject.transform.Find("Dash Attack(Clone)") != null) {
            gameObject.transform.Find ("Dash Attack(Clone)").gameObject.Recycle ();
        }
        changeState(STATE_RUN);   
        // CanDash comes back first, which re-enables jumping and catch-up speed. Damage becomes
        // possible again 0.1 s later.
        CanDash = true;
        yield return Timing.WaitForSeconds(.1f);     
        isVulnerable = true;
        CanDashOff = true;
        yield return 0;
    }
        
    private void HeroSpeedControl(){
        // Skipped during a dash, so the dash's value of 15 is kept. A hero more than 2 units
        // behind the camera gets 0.8 extra speed. For example, with the camera at x 20, a hero at
        // 17.5 is below 18 and speeds up; a hero at 18.5 gets 0.
        if (thisRigid.position.x < camRigid.position.x - 2 && CanDash) {
            HeroSpeedLimit = 0.8f;
        }else if(CanDash){
                HeroSpeedLimit = 0f;
        } 
    }

    IEnumerator <float> CountTo(int target){
        yield return 0;
    }

    void OnTriggerEnter(Collider other){  
         // Any tag containing "Bullet" is handled here. Without a shield and while vulnerable, the
         // hero loses 1 health, the hitstop plays and a period of invulnerability starts. With
         // neither a shield nor vulnerability, the bullet has no effect.
         if (other.tag.Contains ("Bullet")) {            
            if (!ShieldOn && isVulnerable) {
                HeroHealthPointRef--;
                MasterAudio.PlaySound ("Hero Hurt");
				HurtSpark.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
				Timing.RunCoroutine (PauseBlock ().CancelWith (gameObject));				
				Timing.RunCoroutine (Invulnerable ().CancelWith (gameObject));
            }
            else if (ShieldOn) {

                // With the shield on, most bullets are reflected. A new ReflectedFire is spawned
                // at a random angle and the incoming bullet is recycled. The integer Range(-30,
                // 30) gives whole degrees from -30 to 29.
                if (!other.CompareTag ("BulletHeroReflect") && !other.CompareTag ("BulletSlash") && !other.CompareTag ("BulletLaser") && !other.tag.Contains ("Common")) {
                    Debug.Log ("shield");
                    MasterAudio.PlaySound ("Reflect");
					Timing.RunCoroutine (PauseBlock ().CancelWith (gameObject));
                    heroShieldRef.GetComponent<HeroShield>().IESpriteFlash();
                    ReflectedFire.Spawn(transform.position + Vector3.right * 0.5f, Quaternion.Euler (0, 0, Rand.Range (-30, 30)));
                    ReflectedSpark.Spawn(transform.position + Vector3.right * 0.2f, Quaternion.Euler (0, 0, 270));
                    other.gameObject.Recycle();
                }else if (other.CompareTag ("BulletEnemy") || other.CompareTag ("BulletSlash") || other.CompareTag ("BulletCommon")) {
                    HeroKnockBack = true;                    			
                } else if (other.CompareTag("BulletLaser")) {
                    heroShieldRef.GetComponent<HeroShield>().IESpriteFlash();  
                }  
            }             
        }
        
        // Missiles and meteors are checked separately from bullets and ignore the shield. They
        // deal 3 and 2 damage respectively, and only while the hero is vulnerable.
        if (other.name == "Enemy Missile(Clone)" && isVulnerable) {
            Timing.RunCoroutine (Invulnerable ().CancelWith (gameObject));
            HurtSpark.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
            Timing.RunCoroutine (PauseBlock ().CancelWith (gameObject));
            HeroHealthPointRef -= 3;
            MasterAudio.PlaySound ("Hero Hurt");
        }
        if (other.CompareTag ("Meteor") && isVulnerable) {
            Timing.RunCoroutine (Invulnerable ().CancelWith (gameObject));
            HurtSpark.Spawn (transform.position, Quaternion.Euler (0, 0, 0));
            Timing.RunCoroutine (PauseBlock ().CancelWith (gameObject));
            HeroHealthPointRef -= 2;
            MasterAudio.PlaySound ("Hero Hurt");
        }
    }

    private IEnumerator<float> PauseBlock () {
        // Slows the whole game to 1% speed for a moment as a hit pause. It then sets the time
        // scale to exactly 1, overwriting any other time scale in use.
        Time.timeScale = 0.01f;
        yield return Timing.WaitForSeconds(0.0005f);
        Time.timeScale = 1.0f;
        yield return 0;
    }

    private IEnumerator<float> Invulnerable(){
		isVulnerable = false;
		// Ten flash cycles of 0.03 s bright and 0.03 s normal keep the hero invulnerable for about
		// 0.6 s.
		for (int i = 0; i < 10; i++) {
			heroGunRenderer.material.color = new Color (10, 10, 10, 10);
			heroHeadRenderer.material.color = new Color (10, 10, 10, 10);
			heroHandsRenderer.material.color = new Color (10, 10, 10, 10);
			heroBodyRenderer.material.color = new Color (10, 10, 10, 10);
			yield return Timing.WaitForSeconds(0.03f);
			heroGunRenderer.material.color = new Color (1, 1, 1, 1);
			heroHeadRenderer.material.color = new Color (1, 1, 1, 1);
			heroHandsRenderer.material.color = new Color (1, 1, 1, 1);
			heroBodyRenderer.material.color = new Color (1, 1, 1, 1);
			yield return Timing.WaitForSeconds(0.03f);
		}
		// Accessing .material gives each renderer its own material instance. Assigning
		// AtlasMaterial afterwards puts the hero's base renderer and all four parts back on the
		// shared material.
		thisRender.material = AtlasMaterial;
		heroGunRenderer.material = AtlasMaterial;
		heroHeadRenderer.material = AtlasMaterial;
		heroHandsRenderer.material = AtlasMaterial;
		heroBodyRenderer.material = AtlasMaterial;
		isVulnerable = true;
        yield return 0;
	}

	void OnCollisionEnter( Collision col )
	{
	    if (col.gameObject.CompareTag("Platform")){
	        // Reacts only to a Platform whose centre is between 0.6 below and 1.3 above the hero's
	        // centre, and less than 0.5 ahead of it on x (any platform behind also qualifies), and
	        // which is moving downward. Such a platform loses 10 life. For example, with the hero
	        // at y 2, a platform at y 3.1 gives a difference of 1.1, which is inside the range.
	        if (col.transform.position.y - gameObject.transform.position.y <= 1.3f){//platform above
	            if (col.transform.position.y - gameObject.transform.position.y > -0.6f){
	                 if (col.transform.position.x - gameObject.transform.position.x < 0.5f){
						if (col.transform.GetComponent<Rigidbody> ().velocity.y < 0) {
							Platform ColPlatform = col.gameObject.GetComponent<Platform> ();							 
							MasterAudio.PlaySound ("Hero Hurt");
							ColPlatform.platformLife -= 10;
							ColPlatform.TileHealth ();
						} 
	                }
	            }
	        }
	    }
	}
    
    public void BarLive(){
        HeroHealthScriptRef.UpdateBar (HeroHealthPointRef);
        HeroFuelScriptRef.UpdateBar (HeroFuelPointRef, FuelCost);
        // Death happens when health is at or below 0.2, the hero falls to y -1, or the hero trails
        // the camera by 5.35 units or more.
        if (HeroHealthPointRef <= 0.2f || gameObject.transform.position.y <= -1F || cam.transform.position.x - gameObject.transform.position.x >= 5.35F) {
            // The death sequence moves the hero to x -10. This check keeps the sequence from
            // running again while the hero stays there.
            if (Mathf.RoundToInt (gameObject.transform.position.x) != -10) {
                HeroHealthPointRef = 0; // in case y value is out of boundary
                MasterAudio.PlaySound ("Hero Died");
                HeroDeath.Spawn (gameObject.transform.position, Quaternion.Euler (0, 0, 0));
                leaderboardRef.AddScore();
                gameObject.transform.position = new Vector3 (-10, gameObject.transform.position.y, gameObject.transform.position.z);
                thisRigid.useGravity = false;
                thisRigid.isKinematic = true;
                FrenzySpark.SetActive(false);
                GameObject.Find ("OverlayFX").GetComponent<PreFX> ().GameOver ();
                // Disabling this component stops Update, so regeneration, speed control and
                // further BarLive calls from Update all end.
                GetComponent<HeroControl> ().enabled = false;
                swipescriptRef.enabled = false;
                MasterAudio.MuteBus("Play Scene Sound");

            }
        }
    }

    void spawnAssistPos(){
        // Positions are worked out once from the hero's x at Awake. The heights cycle through 1,
        // 1.5 and 2. Vector3 is a value type, so the slots do not follow the hero afterwards.
        AssistPos = new Vector3[10] {
            new Vector3 (thisRigid.transform.position.x - 2, 1f, thisRigid.transform.position.z), // WING 1            
            new Vector3 (thisRigid.transform.position.x - 1.5f, 1.5f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x - 1f, 2f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x - 0.5f, 1f, thisRigid.transform.position.z), //BODY
            new Vector3 (thisRigid.transform.position.x + 0.0f, 1.5f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x + 0.5f, 2f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x + 1f, 1f, thisRigid.transform.position.z), //WING 2
            new Vector3 (thisRigid.transform.position.x + 1.5f, 1.5f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x + 2f, 2f, thisRigid.transform.position.z),
            new Vector3 (thisRigid.transform.position.x + 2.5f, 1f, thisRigid.transform.position.z)
        };

        // Every slot starts out available.
        AssistPosOccupied = new bool[10] {true, true, true, true, true, true, true, true, true, true};
    }

    public Vector3 AssistCheck(){ // find free space for assist placement
        // The roll is 0 to 9. It is never read, so the scan order does not depend on it.
        int randomNumber = Rand.Range(0,10);
        // counter is incremented before it is used, so the scan covers indices 1 to 9 and then
        // wraps to 0. The first available slot is returned and marked taken. For example, with
        // slots 1 and 2 already taken, slot 3 is returned. With every slot taken, the previous
        // chosenPos is returned again, or the zero vector if no slot was ever taken.
        int counter = 0;
        for (int i = 0; i <= 9; i++) {            
            counter++;
            if (counter >= 10) {
                counter = 0;
            }
            if (AssistPosOccupied [counter] == true) {                
                chosenPos = AssistPos [counter];                
                AssistPosOccupied [counter] = false;
                break;
            }
        }      
        return chosenPos;        
    }
}
