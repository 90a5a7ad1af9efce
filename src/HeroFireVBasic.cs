/*
 * Angled V shot. Each activation tilts the shot upward by a random 3 to 10 degrees, plays its
 * sound, spawns a spark and a flat StraightFire just ahead and below, and starts a screen check
 * every 0.2 seconds. The shot flies along its tilted right at the hero's speed plus 25. It
 * recycles on a platform or "Enemy" hit, leaving a particle, or once it is 4.5 units past the
 * camera.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class HeroFireVBasic : MonoBehaviour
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
        // The tilt is rolled on each enable, so every reuse gets a fresh angle.
        fireRotate = UnityEngine.Random.Range(3f, 10f);

        MasterAudio.PlaySound("Hero Fire V");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, Random.Range(0, 90)));

        // The angle is set after the spark is spawned and before the straight shot, which gets
        // zero rotation of its own.
        transform.eulerAngles = new Vector3(0, 0, fireRotate);
        // The straight shot starts 0.5 ahead and 0.08 below, giving a level companion to this
        // angled shot.
        StraightFire.Spawn(new Vector3(transform.position.x + 0.5f, transform.position.y - 0.08f, transform.position.z), Quaternion.Euler(0, 0, 0));

        InvokeRepeating("DestroyOutofScreen", 0f, 0.2f);

    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    void Update()
    {
        // World space lets the tilt steer the shot: at 10 degrees and HeroSpeed 0 it moves 25
        // units per second, about 4.3 of them upward.
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 25), Space.World);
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
        // The shot recycles once it is more than 4.5 units right of the camera, checked every 0.2
        // seconds.
        if (transform.position.x - cam.transform.position.x > 4.5f)
        {
            gameObject.Recycle();
        }
    }

}
