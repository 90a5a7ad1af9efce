/*
 * Stronger laser beam that does not move. On activation it is sized to reach 7 units past the
 * camera's x, plays its sound and spawns a flat spark. A coroutine then opens it to a taller
 * height than the basic laser, collapses it and recycles it about 0.25 seconds later.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using MovementEffects;
using System.Collections.Generic;
using UnityEngine;

public class HeroFireLaserPro : MonoBehaviour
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

        // The length is measured from the beam to 7 units past the camera: with the camera at 4
        // and the beam at 1, the length is 4 + 5 - 1 + 2 = 10.
        laserDistance = cam.transform.position.x + 5f - transform.position.x + 2f;

        // The height starts at zero, so nothing shows until the open tween below grows it.
        transform.localScale = new Vector3(laserDistance, 0, 1);

        MasterAudio.PlaySound("Hero Fire Laser Pro");

        FireSpark.Spawn(new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), Quaternion.Euler(0, 0, 0));
        Disappear();

    }

    private void Disappear()
    {
        // CancelWith binds the coroutine to this GameObject.
        Timing.RunCoroutine(DisappearCo().CancelWith(gameObject));
    }

    private IEnumerator<float> DisappearCo()
    {
        // The beam opens to height 0.75 over 0.05 seconds; the wait of the same length keeps the
        // collapse from overlapping it.
        transform.DOScale(new Vector3(laserDistance, 0.75f, 1f), 0.05f).SetEase(Ease.OutExpo);

        yield return Timing.WaitForSeconds(0.05f);

        transform.DOScale(new Vector3(laserDistance, 0f, 1f), 0.2f).SetEase(Ease.OutExpo);

        yield return Timing.WaitForSeconds(0.2f);

        // The beam recycles about 0.25 seconds after it is enabled: 0.05 seconds to open plus 0.2
        // seconds to close.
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
