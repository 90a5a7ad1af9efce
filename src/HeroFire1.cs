/*
 * Basic hero shot. Each activation plays its sound, drops a spark tilted a random 0–89 degrees and
 * starts a repeating screen check, while Update pushes the shot right at the hero's speed plus 25.
 * The shot recycles itself when it touches a platform or any collider whose tag contains "Enemy",
 * leaving a hit particle. It also recycles once it runs past the camera.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

public class HeroFire1 : MonoBehaviour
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
        // Awake runs once per instance, so these scene lookups are kept when the shot is recycled
        // and enabled again.
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        MasterAudio.PlaySound("Hero Fire Basic");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, Random.Range(0, 90)));

        // The first check runs at once and then every 0.2 seconds; OnDisable cancels it, so each
        // activation owns a single schedule.
        InvokeRepeating("DestroyOutofScreen", 0f, 0.2f);

    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    // Update is called once per frame
    void Update()
    {
        // The speed follows the hero's current speed each frame: HeroSpeed 10 gives 35 units per
        // second.
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 25f));
    }

    private void OnTriggerEnter(Collider other)
    {
        // CompareTag needs an exact tag, while Contains accepts any tag with "Enemy" anywhere in
        // it.
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            Vector3 effectPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(effectPosition, Quaternion.Euler(0, 0, 0));
            gameObject.Recycle();
        }
    }

    private void DestroyOutofScreen()
    {
        // The shot recycles once it is more than 4.5 units right of the camera, for example with
        // the camera at 20 and the shot at 24.6.
        if (transform.position.x - cam.transform.position.x > 4.5f)
        {
            gameObject.Recycle();
        }
    }
}
