/*
 * Reflect shot. Each activation rolls a value between -3 and 3 that sets both the shot's tilt (ten
 * times the value, in degrees) and a small vertical drift. The shot then flies along its tilted
 * right at the hero's speed plus 60. A hit on a platform or an "Enemy"-tagged collider spawns a
 * particle and recycles it, and a check every second recycles it once it is past the camera.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using UnityEngine;

//This script is for Hero Fire Reflect
public class HeroFireReflect : MonoBehaviour
{

    public GameObject Particle;

    private GameData gameDataRef;
    /// <summary>
    /// Unlike the other shots, this reference is not found by name, so it must be assigned before
    /// Awake reads GameData from it.
    /// </summary>
    public GameObject gameManagerRef;
    private GameObject cam;

    private float fireRotate;

    private Vector3 v;
    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameDataRef = gameManagerRef.GetComponent<GameData>();
    }

    private void OnEnable()
    {
        // The first check runs after one second and then once each second.
        InvokeRepeating("DestroyOutofScreen", 1f, 1f);

        fireRotate = Random.Range(-3f, 3f);
        // A roll of 2, for example, tilts the shot 20 degrees upward and adds 2 units per second
        // of upward drift.
        transform.rotation = Quaternion.AngleAxis(fireRotate * 10f, Vector3.forward);
    }

    private void OnDisable()
    {
        CancelInvoke("DestroyOutofScreen");
    }

    void Update()
    {
        transform.Translate(transform.right * Time.deltaTime * (gameDataRef.HeroSpeed + 60f) + transform.up * fireRotate * Time.deltaTime, Space.World);
    }

    public void FirePlay(int who)
    {
        if (who == 1)
        {
            Vector3 fastVelocity = transform.right * (gameDataRef.HeroSpeed + 60f);
        }

        if (who == 2)
        {
            Vector3 slowVelocity = transform.right * (gameDataRef.HeroSpeed + 30);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {
            // The particle is placed 0.4 units behind the hit point and turned 270 degrees about
            // y.
            Vector3 effectPosition = new Vector3(transform.position.x - 0.4f, transform.position.y, transform.position.z);
            Particle.Spawn(effectPosition, Quaternion.Euler(0, 270, 0));
            gameObject.Recycle();
        }
    }


    private void DestroyOutofScreen()
    {
        // The shot recycles once it is more than 5 units past the camera's x.
        if (transform.position.x > cam.transform.position.x + 5)
        {
            gameObject.Recycle();
        }
    }

}
