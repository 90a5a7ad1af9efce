/*
 * Flies a fragment along its own right axis every frame, so the rotation it is spawned with sets
 * its heading. It recycles on touching a platform or enemy, or once it is more than 4.5 units
 * right of the camera.
 */
using UnityEngine;
using PathologicalGames;

public class HeroFireWideChildren : MonoBehaviour
{
    public GameObject Particle;

    GameData gameDataRef;
    GameObject gameManagerRef;
    GameObject cam;

    float fireRotate;

    SpriteRenderer thisRender;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
        // The off-screen check runs every 0.2 s rather than every frame, and OnDisable cancels it
        // so a reused object does not stack a second repeat.
        InvokeRepeating("DestroyOutofScreen", 0f, .2f);
    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    void Update()
    {
        // Speed is the hero's plus 35 units per second; for example, a HeroSpeed of 5 gives 40.
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 35f), Space.World);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            var pos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            Particle.Spawn(pos, Quaternion.Euler(0, 0, 0));
            gameObject.Recycle();
        }
    }

    void DestroyOutofScreen()
    {
        if (transform.position.x - cam.transform.position.x > 4.5f)
        {
            gameObject.Recycle();
        }
    }
}
