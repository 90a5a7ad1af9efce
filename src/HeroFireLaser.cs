/*
 * Laser beam that does not move. On activation its length is set from the camera and its own
 * position, then a short coroutine opens it vertically, collapses it and recycles it about 0.25
 * seconds later. It also plays its sound and spawns a flat spark at its start.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireLaser : MonoBehaviour
{

    public GameObject Particle;
    public GameObject FireSpark;

    private GameData gameDataRef;
    private GameObject gameManagerRef;
    private GameObject cam;

    private float fireRotate;

    private SpriteRenderer thisRender;

    private float laserDistance;

    private void Awake()
    {
        cam = GameObject.Find("Main Camera");
        gameManagerRef = GameObject.Find("GameManager");
        gameDataRef = gameManagerRef.GetComponent<GameData>();

        thisRender = GetComponent<SpriteRenderer>();
    }

    private void OnEnable()
    {

        // The length reaches 7 units past the camera's x: with the camera at 10 and the beam at 8,
        // the length is 10 + 5 - 8 + 2 = 9.
        laserDistance = cam.transform.position.x + 5f - transform.position.x + 2f;

        // The height starts at zero, so the beam stays invisible until the open tween runs.
        transform.localScale = new Vector3(laserDistance, 0, 1);

        MasterAudio.PlaySound("Hero Fire Laser");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
        Disappear();

    }

    private void Disappear()
    {
        // CancelWith ties the coroutine to this GameObject.
        Timing.RunCoroutine(DisappearCo().CancelWith(gameObject));
    }

    private IEnumerator<float> DisappearCo()
    {
        // The beam opens to height 0.5 in 0.05 seconds with a fast OutExpo start; the matching
        // wait means the collapse begins only after the open tween ends.
        transform.DOScale(new Vector3(laserDistance, 0.5f, 1f), 0.05f).SetEase(Ease.OutExpo);

        yield return Timing.WaitForSeconds(0.05f);

        transform.DOScale(new Vector3(laserDistance, 0f, 1f), 0.2f).SetEase(Ease.OutExpo);

        yield return Timing.WaitForSeconds(0.2f);

        // The total life is about 0.25 seconds: 0.05 seconds to open plus 0.2 seconds to close.
        gameObject.Recycle();

        yield return 0f;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Platform") || other.tag.Contains("Enemy"))
        {

            Vector3 effectPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);

        }
    }


}
