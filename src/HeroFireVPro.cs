/*
 * Steeper, faster V shot. Each activation tilts the shot upward by a random 10 to 30 degrees,
 * plays its sound, spawns a spark and a flat StraightFire just ahead and below, and starts a
 * screen check every 0.2 seconds. The shot travels along its tilted right at the hero's speed plus
 * 35. It recycles on a platform or "Enemy" hit, leaving a particle, or once it is 4.5 units past
 * the camera.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

//This script is for HeroFireVpro
public class HeroFireVPro : MonoBehaviour
{

    public GameObject Particle;
    public GameObject FireSpark;

    private GameData gameDataRef;
    private GameObject gameManagerRef;
    private GameObject cam;

    private float fireRotate;

    private SpriteRenderer thisRender;

    public GameObject StraightFire;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // The tilt is rolled on each enable, so a reused shot does not keep its last angle.
        fireRotate = UnityEngine.Random.Range(10f, 30f);

        MasterAudio.PlaySound("Hero Fire V Pro");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, Random.Range(0, 90)));
        Debug.Log(transform.position);
        // The tilt is applied after the spark spawns and before the straight shot, which is
        // spawned level.
        transform.eulerAngles = new Vector3(0, 0, fireRotate);
        // The companion shot starts 0.5 ahead and 0.08 below this one.
        StraightFire.Spawn(new Vector3(transform.position.x + 0.5f, transform.position.y - 0.08f, transform.position.z), Quaternion.Euler(0, 0, 0));


        InvokeRepeating("DestroyOutofScreen", 0f, 0.2f);
    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    void Update()
    {
        // Moving in world space along the tilted right makes the shot climb: at 30 degrees with
        // HeroSpeed 5 it moves 40 units per second, 20 of them upward.
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 35f), Space.World);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            Vector3 effectPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(effectPosition, Quaternion.Euler(0, 0, 0));
            gameObject.Recycle();

        }
    }

    private void DestroyOutofScreen()
    {
        // The shot recycles once it is more than 4.5 units right of the camera.
        if (transform.position.x - cam.transform.position.x > 4.5f)
        {
            gameObject.Recycle();
        }
    }

}
