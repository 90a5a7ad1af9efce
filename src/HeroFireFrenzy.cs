/*
 * Rapid hero shot that flies 10 units per second faster than the basic one and drifts slightly up
 * or down. Each activation rolls a drift between -0.3 and 0.3, plays its sound, spawns a spark
 * tilted 0–89 degrees and starts a screen check every 0.2 seconds. Hitting a platform or an
 * "Enemy"-tagged collider, or passing 4.5 units beyond the camera, recycles it.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

//This script is for Hero Fire Frenzy
public class HeroFireFrenzy : MonoBehaviour
{

    public GameObject Particle;
    public GameObject FireSpark;

    private GameData gameDataRef;
    private GameObject gameManagerRef;
    private GameObject cam;

    private float fireRotate;

    private SpriteRenderer thisRender;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        // The drift is rolled on each enable, so a reused shot gets a new drift every time.
        fireRotate = UnityEngine.Random.Range(-0.3f, 0.3f);
        MasterAudio.PlaySound("Hero Fire Basic Pro");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, Random.Range(0, 90)));
        InvokeRepeating("DestroyOutofScreen", 0f, 0.2f);
    }

    private void OnDisable()
    {
        // This pairs with the InvokeRepeating in OnEnable, so each activation keeps one repeating
        // check.
        CancelInvoke("DestroyOutofScreen");
    }

    void Update()
    {
        // Forward motion and drift combine every frame: with HeroSpeed 10 and drift 0.3 the shot
        // moves 45 units per second right and 0.3 units per second up.
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 35f) + transform.up * fireRotate * Time.deltaTime);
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
        if (transform.position.x - cam.transform.position.x > 4.5f)
        {
            gameObject.Recycle();
        }
    }

}
