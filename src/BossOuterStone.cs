/*
 * A stone that circles its parent boss in a local orbit, fades a shader effect in, and after three
 * seconds can be hit and can fire a charged laser at the bottom of each orbit. OnEnable resets its
 * state from any previous pooled use. It then starts the Round invoke, the Go fade and the delayed
 * arming calls. Hits run from OnTriggerEnter into EnemyHealth, which first checks for low health
 * (smoke, red blinks, gravity). When life runs out it spawns explosion effects and pickups, then
 * recycles the stone and its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using MovementEffects;
using DG.Tweening;
using UnityEngine.UI;

public class BossOuterStone : MonoBehaviour {

	//object references
	private GameObject cam;
	private GameData gameDataRef;
	private Rigidbody thisRigid;
	private BoxCollider thisColider;
	private GameObject heroRef;
	private HeroControl heroControlRef;
	private ParticleCustom particleCustomRef;
    private GameObject gameManagerRef;
    private SpriteRenderer thisRender;

    //Flash Materials
    public List<ShaderValue> values;
    /// <summary>
    /// Seconds the shader fade in Go takes; speed is its reciprocal.
    /// </summary>
    private float duration;
    private Material mat;
    private float speed;

    //Pickups
    public GameObject Coin, BigCoin, Life, BigLife, Fuel, BigFuel, SmokeFX, ExplosionFlash;
    private GameObject SmokeFXChild;
    public GameObject ExplosionBlast;

	//health
	public bool canAttack;

    //attack with laser
    Sequence outerLaserAttackSequence;
    public GameObject WhiteRight, Laser, GreenCharge;

    //rotate like planet
    private float timeCounter;
    /// <summary>
    /// Public, but OnEnable overwrites all three on every enable.
    /// </summary>
    public float rotSpeed, width, height;

    public GameObject SlashParticle;

    /// <summary>
    /// Reset to 12 in OnEnable; EnemyLowHealth acts at 4 or below, and EnemyHealth kills at 0 or
    /// below.
    /// </summary>
    public float enemyLife;


	// Use this for initialization
	void Awake () {
        gameManagerRef = GameObject.Find ("GameManager");
        cam = GameObject.Find("Main Camera");
        heroRef = GameObject.Find("Hero");
        gameDataRef = gameManagerRef.GetComponent<GameData> ();
        thisRender = GetComponent<SpriteRenderer>();
        mat = thisRender.material;

        //reference object components like Rigidbody...
        thisRigid = GetComponent<Rigidbody>();
        thisColider = GetComponent<BoxCollider>();
        heroControlRef = heroRef.GetComponent<HeroControl>();
        particleCustomRef = GetComponent<ParticleCustom>();
    }

    void OnEnable() {

        //Flash color
        duration = 2f;
        // With duration 2 this is 0.5, so Go takes its value from 1 to 0 over about two seconds of
        // frames.
        speed = 1f / duration;

        //disable collider and fire to charge it up
        thisColider.enabled = false;
        // A pooled stone may come back armed, falling and on layer 0 from its last life; 13 is
        // the foes' layer, as in EnemyDrone.
        canAttack = false;
        thisRigid.useGravity = false;
        gameObject.layer = 13;

        //boss rotate like satteliete
        timeCounter = 12;
        // Round advances the angle by π/100 per call, so one orbit is 200 calls. Starting at 12
        // gives about 0.38 rad, x ≈ 2.79 and y ≈ 1.11 on a radius-3 circle.
        rotSpeed = Mathf.PI;
        width = 3f;
        height = 3f;

        //initiate boss components instance, upon enable, if this gameobject doesnt have child then spawn,
        if(transform.childCount == 0){
            //Spawn Smokefx
            GameObject SmokeFXRef = ObjectPoolExtensions.Spawn(SmokeFX, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
			// A fresh stone has no children, so the smoke becomes child 0 for GetChild below.
			// DestroyThis recycles every child, so a reused stone comes back empty and spawns new
			// smoke.
			SmokeFXRef.transform.SetParent(gameObject.transform);
            SmokeFXChild = gameObject.transform.GetChild(0).gameObject;
            // Smoke stays off until EnemyLowHealth turns emission on.
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 1.0f;//manage the part1 smoke to stop in-time
        }

        enemyLife = 12.0f;

        Timing.RunCoroutine(Go().CancelWith(gameObject));
        InvokeRepeating("Round", 0, 0.01f);
        // For the first 3 seconds the stone can neither be hit nor fire.
        Invoke("ActivateFire",3f);
        Invoke("ActivateCollider", 3f);
    }

    private void ActivateCollider() {

        thisColider.enabled = true;
    }

    private void ActivateFire() {
        canAttack = true;
    }

    void Round() {

        timeCounter = timeCounter + 1f;
        float x = Mathf.Cos(timeCounter * rotSpeed / 100) * width;
        float y = Mathf.Sin(timeCounter * rotSpeed / 100) * height;
        transform.localPosition = new Vector3(0, y, x);
        // y equals -height when the angle is 3π/2 plus whole turns, i.e. timeCounter 150, 350, 550
        // and so on. The test is an exact float comparison.
        if (transform.localPosition.y == -1 * height) {
            EnemyFire();
        }
        // Brightness follows x: at x = 3 the value is about 0.5, at x = 0 it is 1, and at x = -3
        // about 1.5.
        thisRender.color = Color.HSVToRGB(0, 0, -0.1667f * x + 1);
    }

    void OnDisable () {
        CancelInvoke("Round");
        CancelInvoke("SpriteFlashRed");
	}

    void OnTriggerEnter(Collider other) {
        // Any tag containing Bullet counts here. Hero tags scale HeroAttack by the number in their
        // name: HeroAttack 2 with BulletHero2.5 removes 5 of the 12 life. Unmatched bullet tags
        // cost 1.
        if (other.tag.Contains("Bullet")) {
            if (other.CompareTag("BulletHero1.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack;
            } else if (other.CompareTag("BulletHero1.5")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 1.5f;
            } else if (other.CompareTag("BulletHero2.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2f;
            } else if (other.CompareTag("BulletHero2.5")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 2.5f;
            } else if (other.CompareTag("BulletHero3.0")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife = enemyLife - gameDataRef.HeroAttack * 3f;
            } else if (other.CompareTag("BulletFollow") || other.CompareTag("BulletCommon")) {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
            } else if (other.CompareTag ("BulletDash")) 
            {
				// A dash hit does no damage and only drops timeScale to 0.01 briefly, but
				// EnemyHealth below still runs.
				Timing.RunCoroutine (PauseBlock ());
			}
			else {
                Timing.RunCoroutine(SpriteFlash().CancelWith(gameObject));
                MasterAudio.PlaySound("Enemy Hurt");
                enemyLife -= 1;
            }
            EnemyHealth();
        }
    }

    void OnCollisionEnter (Collision other ) {

	}

	IEnumerator<float> SpriteFlash(){
        // Colour values above 1 overbright the sprite; two such flashes 0.02 s apart mark a hit.
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(10, 10, 10, 10);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return 0f;
	}

    void SpriteFlashRed() {
        Timing.RunCoroutine (SpriteFlashRedCo().CancelWith (gameObject));
    }

    IEnumerator<float> SpriteFlashRedCo() {
        // The random 0.1–0.5 s delay staggers the pink blinks that SpriteFlashRed starts every 0.2
        // s.
        yield return Timing.WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
        thisRender.material.color = new Color(1, 0.7f, 0.7f, 1);
        yield return Timing.WaitForSeconds(0.02f);
        thisRender.material.color = new Color(1, 1, 1, 1);
        yield return Timing.WaitForSeconds(0.02f);
        yield return 0f;
    }

	IEnumerator<float> PauseBlock(){
		Time.timeScale = 0.01f;
		yield return Timing.WaitForSeconds (0.0005f);
		Time.timeScale = 1;
		yield return 0f;
	}

	public void EnemyHealth() {
        // Runs before the death test, so a hit that leaves life in (0, 4] starts the smoking,
        // falling state.
        EnemyLowHealth();

        if (enemyLife <= 0) {
            //disable the collider when destroy
            thisColider.enabled = false;

            //kill the dotween attack tween on destroy
            outerLaserAttackSequence.Kill(false);
            
            //Destroy animation on Satellite
			ObjectPoolExtensions.Spawn (ExplosionBlast, SmokeFXChild.transform.position, Quaternion.Euler (0, 0, 0));
			GameObject ExplosionFlashRef = ObjectPoolExtensions.Spawn (ExplosionFlash, SmokeFXChild.transform.position, Quaternion.Euler (0, 0, 0));
            ExplosionFlashRef.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
            SmokeFXChild.GetComponent<ParticleSystem>().startLifetime = 0.0f;//let smoke disappear
            SmokeFXChild.GetComponent<SmokeTrail>().SmokeTrailStop();//let smoke disappear
            // Unparenting keeps the smoke out of DestroyThis, which recycles every child, so the
            // smoke can fade after the stone is gone.
            SmokeFXChild.transform.parent = null; //unchild smoke particle

            //call spawn pickups
            SpawnPickUp ();
			// The sequence was killed without completing, so its recycle callback never ran. A
			// laser from an unfinished shot is still a child and is recycled here.
			DestroyThis ();

			MasterAudio.PlaySound("Short Explosion");
            MasterAudio.StopAllOfSound("Smoking");
        }
	}
    //ATTACK
     void EnemyFire() {
        // Integer Range excludes its max, so Range(1, 2) returns 1 and only canAttack gates the
        // shot.
        int randomFire = UnityEngine.Random.Range(1, 2); //chance to fire

        if (canAttack == true && randomFire == 1) {
            Timing.RunCoroutine (EnemyStoneFire().CancelWith(gameObject));
        }
    }

    //Charge up, then fire a laser below the stone
    IEnumerator<float> EnemyStoneFire()
    {
        //disable vulnerable and activate attack
        canAttack = false;
        // timeCounter keeps its value while Round is stopped, so the orbit resumes from the same
        // point when Round is reinvoked below.
        CancelInvoke("Round");
        MasterAudio.PlaySound("Charge");

        //spawn attack particle above the block
        GameObject greenChargeRef = ObjectPoolExtensions.Spawn(GreenCharge, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.5f, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
        greenChargeRef.transform.SetParent(gameObject.transform);
        yield return Timing.WaitForSeconds(0.6f);

        //power fire!
        GameObject laser = ObjectPoolExtensions.Spawn(Laser, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-0.5f, gameObject.transform.position.z), Quaternion.Euler(0, 0, 90));
        // The Y scale starts at 0 so the sequence grows the beam from nothing.
        laser.transform.localScale = new Vector3(20.0f, 0, 1.0f);
        laser.transform.SetParent(gameObject.transform);

        //attack by bouncing Laser height
        outerLaserAttackSequence = DOTween.Sequence();
        // The beam grows to scale 1 in 0.3 s and shrinks back in 0.3 s. The callback returns it to
        // the pool, then the stone rotates back to zero over 0.5 s. That totals 1.1 s, matching
        // the wait below.
        outerLaserAttackSequence.Append(laser.transform.DOScaleY(1.0f, 0.3f).SetEase(Ease.OutElastic))
                              .Append(laser.transform.DOScaleY(0.0f, 0.3f).SetEase(Ease.OutElastic)).AppendCallback(() => {

                                  ObjectPoolExtensions.Recycle(laser);
                              }).Append(transform.DORotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast).SetEase(Ease.Linear));

        yield return Timing.WaitForSeconds(1.1f);

        // Because Round resumes just past the firing point, the next shot comes after another full
        // orbit of 200 calls.
        canAttack = true;
        InvokeRepeating("Round", 0, 0.01f);
    }

    private void EnemyLowHealth() {
        // The range excludes 0, so a killing hit goes straight to the death branch in EnemyHealth.
        if (enemyLife <= 4 && enemyLife > 0) {
            gameObject.layer = 0; // ignore hit detection
            InvokeRepeating("SpriteFlashRed", 0, 0.2f);
            SmokeFXChild.gameObject.GetComponent<ParticleSystem>().enableEmission = true;
			MasterAudio.PlaySound("Smoking");
            // OnEnable turns gravity off and restores layer 13, so a reused stone does not start
            // falling or unhittable.
            thisRigid.useGravity = true;
        }
    }

    IEnumerator<float> Go() {
        float pcg = 1.0f;
        // The value steps down once per frame by speed × deltaTime. The final write of exactly 0
        // covers the last step overshooting below it.
        while (pcg > 0.0f) {
            pcg -= speed * Time.deltaTime;
            SetValue(pcg);
            yield return Timing.WaitForOneFrame;
        }
        pcg = 0.0f;
        SetValue(pcg);
    }
    void SetValue(float v) {
        foreach (ShaderValue sv in values) {
            // Each shader property gets the fade value times its own factor; an empty values list
            // changes nothing.
            mat.SetFloat(sv.keyword, v * sv.factor);
        }
    }
    
    //method to remove everything to reset to normal

	//pool ready destroying actor script components and gameobject
	void DestroyThis ()
    {
        if (gameObject.transform.childCount > 0) {
            // Recycling takes the child out, so the loop runs from the last child down.
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--) { //loop every child of killed gameobject
                gameObject.transform.GetChild(i).Recycle(); //recyle or destroy child before destroying parent
            }
        }
        outerLaserAttackSequence.Kill(false);//kill the sequence instance
        gameObject.Recycle();
    }

    void SpawnPickUp()
    {
        //for each spawned actor in this platform: spawn pickups
        for (int i = 1; i <= 3; i++)
        {
            // Three passes of fuel, life and coin give nine pickups, each at the stone's x and y
            // but at z -0.5.
            ObjectPoolExtensions.Spawn(Fuel, new Vector3(transform.position.x,transform.position.y,-0.5f), Quaternion.Euler(0, 0, 0));
            ObjectPoolExtensions.Spawn (Life, new Vector3 (transform.position.x,transform.position.y,-0.5f), Quaternion.Euler (0, 0, 0));
            ObjectPoolExtensions.Spawn(Coin, new Vector3(transform.position.x, transform.position.y, -0.5f), Quaternion.Euler(0, 0, 0));
        }
    }
}
