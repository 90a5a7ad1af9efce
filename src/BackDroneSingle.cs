/*
 * Spawns drones one at a time, 0.3 seconds apart, on each enable through a MEC coroutine, at 0.5
 * left of and 0.2 below its own position, and parents each one to itself. Repeating Speed and
 * recycle checks plus hero-height tracking in Update move the group.
 */
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class BackDroneSingle : MonoBehaviour
{
    private GameObject gameManagerRef;
    public GameObject BackDroneRef;
    private GameObject cam;
    private GameObject heroRef;
    Rigidbody thisRigid;
    float heroSpeedRef, speed;
    float oriYPos;

    private void Awake()
    {
        heroSpeedRef = GameObject.Find("GameManager").GetComponent<GameData>().HeroSpeed;
        thisRigid = GetComponent<Rigidbody>();
        cam = GameObject.Find("Main Camera");
    }
    private void OnEnable()
    {
        // Taken on every enable, so a reused drone follows the height it was spawned at.
        oriYPos = transform.position.y;
        InvokeRepeating("DestroyOutofScreen", 2f, 1f);
        InvokeRepeating("Speed", 0f, 0.5f);
        DronesComingOut();
    }
    void DronesComingOut()
    {
        Timing.RunCoroutine(DronesComingOutCo().CancelWith(gameObject));
    }
    IEnumerator<float> DronesComingOutCo()
    {
        // This is a whole-number roll from 5 to 9, so with HeroSpeed h the x velocity falls
        // between h-9 and h-5.
        speed = Random.Range(5, 10);
        // The bound is drawn anew on each pass, which gives one to four drones.
        for (int i = 1; i < Random.Range(2, 6); i++)
        {
            GameObject drone = 
                BackDroneRef.Spawn(transform.position + Vector3.left * 0.5f - Vector3.up * 0.2f, Quaternion.Euler(0f, 0f, 0f));
            drone.transform.SetParent(gameObject.transform);
            // Waiting inside the loop spaces the spawns out. With four drones, the last one
            // appears 0.9 s after the first.
            yield return Timing.WaitForSeconds(0.3f);
        }
        yield return 0f;
    }
    private void Start()
    {
        oriYPos = transform.position.y;
    }
    void Speed()
    {
        Vector3 velocity = thisRigid.velocity;
        velocity.x = heroSpeedRef - speed;
        thisRigid.velocity = velocity;
    }
    private void OnDisable()
    {
        CancelInvoke("Speed");
        CancelInvoke("DestroyOutofScreen");
    }
    void Update()
    {
        Vector3 heroPos = GameObject.Find("Hero").transform.position;
        transform.position = new Vector3(transform.position.x, (heroPos.y * 0.02f) + (oriYPos), transform.position.z);
    }
    void DestroyOutofScreen()
    {
        if (transform.position.x < cam.transform.position.x - 10f)
        {
            gameObject.Recycle();
        }
    }
}
