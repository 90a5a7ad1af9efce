/*
 * Double-shot launcher. On activation it spawns two StraightFire shots, 0.45 above and 0.2 below
 * its own position, plays its sound and recycles itself 0.1 seconds later, so it only exists to
 * emit the pair.
 */
using DarkTonic.MasterAudio;
using MovementEffects;
using System;
using UnityEngine;

public class HeroFireDouble : MonoBehaviour
{
    public GameObject StraightFire;



    void Awake()
    {

    }

    private void OnEnable()
    {
        StraightFire.Spawn(new Vector3(transform.position.x, transform.position.y + 0.45f, transform.position.z), Quaternion.Euler(0, 0, 0));
        StraightFire.Spawn(new Vector3(transform.position.x, transform.position.y - 0.2f, transform.position.z), Quaternion.Euler(0, 0, 0));

        MasterAudio.PlaySound("Hero Fire Double");

        Invoke("DestroyThis", 0.1f);
    }

    private void DestroyThis()
    {
        gameObject.Recycle();
    }
}
