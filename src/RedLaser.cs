using DarkTonic.MasterAudio;
using MovementEffects;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RedLaser : MonoBehaviour
{
    public float LaserLength;

    private SpriteRenderer thisRender;
    private ParticleSystem thisParticleSystem;

    private Vector3 thisSize;

    public GameObject BlockLaserSpark;
    private GameObject BlockLaserSparkRef;

    private void Awake()
    {
        //Get certain components upon creation
        thisRender = GetComponent<SpriteRenderer>();
        // The first child must carry the spark ParticleSystem. Without a child, Awake throws.
        BlockLaserSparkRef = transform.GetChild(0).gameObject;
        thisParticleSystem = BlockLaserSparkRef.GetComponent<ParticleSystem>();

        // Emission stays off until Spark turns it on for a shielded hit.
        thisParticleSystem.enableEmission = false;
    }

    private void OnEnable()
    {
        // CancelWith stops the coroutine when this object is deactivated or destroyed. Each enable
        // starts a fresh run.
        Timing.RunCoroutine(Laser().CancelWith(gameObject));

        //Default laser size (normalize)
        transform.localScale = new Vector3(50f, 0.3f, 1f);
        // Captured after the reset, this is the default length that Update restores, and its x of
        // 50 is the raycast distance.
        thisSize = transform.localScale;
    }

    //Laser FX
    private IEnumerator<float> Laser()
    {
        //Setup blinking laser aim animation effect
        var LaserAimBlinkSequence = DOTween.Sequence();

        MasterAudio.PlaySound("Enemy Spider Laser");

        // Start the laser aim animation in loop
        LaserAimBlinkSequence
            .Append(thisRender.DOColor(new Vector4(1f, 0f, 0f, 1f), 0.05f))
            .Append(thisRender.DOColor(new Vector4(1f, 1f, 1f, 4f), 0.05f))
            .SetLoops(-1);

        // Timeline: 0.8 s of blinking aim, 0.2 s of shrinking height, then the object disables
        // itself, about 1 s in total.
        yield return Timing.WaitForSeconds(0.8f);

        //Only Y scale of the laser is be set to 0
        transform.DOScaleY(0f, 0.2f);

        yield return Timing.WaitForSeconds(0.2f);

        // Stop laser sound
        MasterAudio.FadeOutAllOfSound("Enemy Spider Laser", 0.5f);

        // The looping blink would run on after the laser is gone, and each run starts another.
        LaserAimBlinkSequence.Kill();
        gameObject.SetActive(false);

        yield return 0;
    }

    private void Update()
    {
        RaycastHit hit;

        // The ray tests layer 10 only.
        const int layerMask = 1 << 10;

        //Raycast check if object if hit
        Physics.Raycast(transform.position, -transform.right, out hit, thisSize.x, layerMask);
        // With no hit, hit.point is the zero vector, so the debug line runs to the world origin.
        Debug.DrawLine(transform.position, hit.point, Color.black);

        // Only a Hero with ShieldOn shortens the beam, to twice the distance. A hero 3 units away
        // gives an x scale of 6. Hero must have a HeroControl component.
        if (hit.collider != null)
        {
            //If laser hits Hero and hero is deferring
            if (hit.collider.name == "Hero" && hit.collider.gameObject.GetComponent<HeroControl>().ShieldOn)
            {
                //Set lenth of laser hit to hero
                transform.localScale = new Vector3(
                    Vector3.Distance(transform.position, hit.collider.gameObject.transform.position) * 2f,
                    transform.localScale.y,
                    1f);

                // Spark gets laser-minus-hero offsets and subtracts them again, placing the spark
                // at the hero's x and y with the laser's z.
                Debug.Log("hit");

                //Call spark effect function
                Spark(transform.position.x - hit.collider.transform.position.x,
                      transform.position.y - hit.collider.transform.position.y);
            }
            //If laser hits something else, just set back to default length
            else
            {
                transform.localScale = thisSize;
                thisParticleSystem.enableEmission = false;
            }
        }
        //If laser hits nothing, just set back to default length
        else
        {
            transform.localScale = thisSize;
            thisParticleSystem.enableEmission = false;
        }
    }

    //Laser spark effect
    private void Spark(float xPos, float yPos)
    {
        //Set position of effect to laser hit point
        BlockLaserSparkRef.transform.position = new Vector3(transform.position.x - xPos, transform.position.y - yPos, transform.position.z);
        //Set correct direction for the effect object
        BlockLaserSparkRef.transform.eulerAngles = new Vector3(transform.eulerAngles.z, -90f, 0f);

        //Set effect particles are activated
        thisParticleSystem.enableEmission = true;
    }
}
