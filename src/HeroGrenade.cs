/*
 * Throws a grenade each time it is enabled. It ignores the hero's collider and takes a force that
 * trades forward push for height the larger gameDataRef.timeCount is, then spins. After about 1.58
 * s of flashing it spawns an explosion and recycles itself. Going more than 10 units right of the
 * camera recycles it early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using PathologicalGames;

public class HeroGrenade : MonoBehaviour
{
    GameData gameDataRef;
    GameObject heroRef;
    GameObject enemyRef;
    GameObject cam;
    public GameObject GrenadeExplosion;

    private void OnEnable()
    {
        cam = GameObject.Find("Main Camera");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        heroRef = GameObject.Find("Hero");
        Physics.IgnoreCollision(heroRef.GetComponent<BoxCollider>(), GetComponent<Collider>());

        // A timeCount of 0 gives a force of (550, 280), 0.5 gives (375, 580) and 1 gives (200,
        // 880); above about 1.57 the horizontal part turns negative.
        GetComponent<Rigidbody>().AddForce(
                            550f - gameDataRef.timeCount * 350f
                            , 280f + gameDataRef.timeCount * 600f,
                            0);
        GetComponent<Rigidbody>().AddTorque(0, 0, 500f);

        // timeCount is zeroed once used, so the next throw does not pick up this value.
        gameDataRef.timeCount = 0f;

        StartCoroutine(Explosion());

        // CreatePool(5) runs on every enable, ahead of the only spawn at the end of Explosion.
        GrenadeExplosion.CreatePool(5);
    }

    private void OnDisable()
    {
        GetComponent<Rigidbody>().AddForce(0, 0, 0);
        GetComponent<Rigidbody>().AddTorque(0, 0, 0);
        gameDataRef.timeCount = 0f;

        // Deactivating the object ends its Unity coroutine, possibly mid-flash at the overbright
        // colour, so white is restored here.
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }
    private void FixedUpdate()
    {
        // This catches grenades carried off to the right before the fuse finishes.
        if (transform.position.x > cam.transform.position.x + 10f)
        {
            gameObject.Recycle();
        }
    }

    IEnumerator Explosion()
    {
        // The fuse is 1 s still, then the colour toggles between overbright (10) and white with
        // gaps of 0.1, 0.1, 0.05, 0.05 and fourteen of 0.02 s, 1.58 s in scaled time.
        yield return new WaitForSeconds(1f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.1f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.1f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.05f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.05f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        yield return new WaitForSeconds(.02f);
        GetComponent<Renderer>().material.color = new Color(10f, 10f, 10f, 10f);
        // The explosion is placed 0.3 lower on z than the grenade.
        GrenadeExplosion.Spawn(new Vector3(transform.position.x, transform.position.y, transform.position.z - .3f), Quaternion.Euler(0f, 0, 0f));
        gameObject.Recycle();
    }

}
