/*
 * Weapon pickup. Each activation rolls one of six weapons, shows that weapon's sprite and stores
 * its number. When the object named "Hero" enters the trigger, the pickup spawns a text effect
 * given that number, a spark and a sound, passes the number to HeroControl.SwitchFire and recycles
 * itself. Awake looks up the hero once, so reused pickups keep that reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroFirePickUp : MonoBehaviour
{
    private GameObject heroRef;
    private HeroControl heroControlRef;

    private SpriteRenderer thisRender;

    /// <summary>
    /// This is the weapon code sent to SwitchFire; each roll sets it to 1, 3, 5, 7, 9 or 11, and it
    /// stays 0 only until the first enable.
    /// </summary>
    public int firePickupNo;

    public GameObject PickUpText;
    public GameObject getFirePickUpSpark;

    public List<Sprite> pickUpArrayList;

    public Sprite FireVSprite;
    public Sprite FireShortSprite;
    public Sprite FireLaserSprite;
    public Sprite FireDoubleSprite;
    public Sprite FireWideSprite;
    public Sprite FireBasicSprite;

    void Awake()
    {
        heroRef = GameObject.Find("Hero");
        heroControlRef = heroRef.GetComponent<HeroControl>();

        thisRender = transform.GetComponent<SpriteRenderer>();

        firePickupNo = 0;
    }

    private void OnEnable()
    {
        // Integer Random.Range excludes its max, so this picks 1 to 6 evenly; a roll of 4, for
        // example, shows the double sprite and sets 9.
        switch (Random.Range(1, 7))
        {
            case 1:
                thisRender.sprite = FireVSprite;
                firePickupNo = 3;
                break;
            case 2:
                thisRender.sprite = FireShortSprite;
                firePickupNo = 5;
                break;
            case 3:
                thisRender.sprite = FireLaserSprite;
                firePickupNo = 7;
                break;
            case 4:
                thisRender.sprite = FireDoubleSprite;
                firePickupNo = 9;
                break;
            case 5:
                thisRender.sprite = FireWideSprite;
                firePickupNo = 11;
                break;
            case 6:
                thisRender.sprite = FireBasicSprite;
                firePickupNo = 1;
                break;

        }

    }

    /// <summary>
    /// The method adds groundObject to the list max times, so the object's share of a later random
    /// pick from that list grows with max: max 3 adds three copies, and max 0 or less adds none.
    /// </summary>
    void ChanceToAppear(GameObject groundObject, int max, List<GameObject> spawnArrayList)
    {
        for (int i = 1; i <= max; i++)
        {
            spawnArrayList.Add(groundObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The match is by object name, not tag, so only an object named exactly "Hero" collects
        // the pickup.
        if (other.gameObject.name == "Hero")
        {
            // The text is placed 0.1 lower in z than the pickup, putting it in front of it along
            // z.
            GameObject PickUpTextRef = PickUpText.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f), Quaternion.Euler(0, 0, 0));
            PickUpTextRef.GetComponent<FirePickUpTextFX>().CheckFirePickUpNo(firePickupNo);
            getFirePickUpSpark.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 0));

            DarkTonic.MasterAudio.MasterAudio.PlaySound("Hero Fire Picked");
            heroControlRef.SwitchFire(firePickupNo);
            gameObject.Recycle();
        }

    }
}
