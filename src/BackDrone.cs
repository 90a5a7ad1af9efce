/*
 * Spawns a formation of child drones from BackDroneRef on each enable, then moves the group. Speed
 * holds its x velocity at hero speed minus a random speed, Update shifts it by 2% of the hero's
 * height, and a repeating check recycles it once it is 10 units behind the camera.
 */
using UnityEngine;

public class BackDrone : MonoBehaviour
{
    private GameObject gameManagerRef;
    public GameObject BackDroneRef;
    private GameObject cam;
    Rigidbody thisRigid;
    float heroSpeedRef, speed;
    float oriYPos;

    private void Awake()
    {
        // HeroSpeed is copied once here, so later changes in GameData are not seen.
        heroSpeedRef = GameObject.Find("GameManager").GetComponent<GameData>().HeroSpeed;
        thisRigid = GetComponent<Rigidbody>();
        cam = GameObject.Find("Main Camera");
    }
    private void OnEnable()
    {
        InvokeRepeating("DestroyOutofScreen", 2f, 1f);
        InvokeRepeating("Speed", 0f, 0.5f);
        DronesFlying();
    }
    void DronesFlying()
    {
        speed = Random.Range(2, 5);
        if (Random.Range(1, 3) == 1)
        {
            // The bound is re-rolled from 2 to 5 on each pass, so the loop makes at least one
            // drone (1 is below any roll) and at most four.
            for (int i = 1; i < Random.Range(2, 6); i++)
            {
                GameObject drone = BackDroneRef.Spawn(new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                drone.transform.SetParent(gameObject.transform);
                drone.transform.localPosition = new Vector3(i, 0f, 0f);
            }
        }
        else
        {
            for(int i = 1; i < Random.Range(2, 6); i++)
            {
                GameObject drone = BackDroneRef.Spawn(new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f));
                drone.transform.SetParent(gameObject.transform);
                if (i % 2 != 0)
                {
                    // Odd i sit at local y 0 and even i at y -1, spaced 0.7 apart. For example,
                    // i=1 goes to (0.7, 0) and i=2 to (1.4, -1).
                    drone.transform.localPosition = new Vector3(i * 0.7f, 1f - 1f, 0f);
                }
                else
                {
                    drone.transform.localPosition = new Vector3(i * 0.7f, 0f - 1f, 0f);
                }
            }
        }
    }
    private void Start()
    {
        // Start runs only once per instance, so a recycled group keeps its first height.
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
