/*
 * Moves one parallax layer: every half second its rigidbody's x velocity becomes the hero speed
 * minus an offset picked by the object's name, and each frame its height follows the hero's y.
 */
using AC.Common;
using MovementEffects;
using UnityEngine;

public class VerticalParallax : MonoBehaviour
{

    GameObject gameManagerRef;
    GameData gameDataRef;
    Transform heroRef;

    Rigidbody thisRigid;

    float speed;


    void Awake()
    {
		gameManagerRef = GameObject.Find("GameManager");
		gameDataRef = gameManagerRef.GetComponent<GameData>();
        thisRigid = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
       // An unmatched name keeps the previous speed, 0 on first enable, so the layer moves at full
       // hero speed.
       if (name == "Vertical Parallax Capture 1"){
           speed = 1.5f;
       }

        if (name == "Vertical Parallax Capture 2")
        {
            speed= 1f;
        }

        if (name == "Vertical Parallax Capture 3")
        {
            speed = 0.5f;
        }

        if (name == "Vertical Parallax Capture 4")
        {
            speed = 0.3f;
        }

        if (name == "Vertical Parallax Capture 5")
        {
            speed = 0.1f;
        }

		//velocidade do parallax 
        InvokeRepeating("Speed", 0f, 0.5f);


    }

    void Speed()
    {

        Vector3 velocity = thisRigid.velocity;
		// With HeroSpeed 10, layer 1 gets 8.5 and layer 5 gets 9.9; y and z velocity are kept.
		velocity.x = gameDataRef.HeroSpeed - speed;

		//ajuste pq o parallax na vdd nao e tao parallax assim
        thisRigid.velocity = velocity;
    }

    void OnDisable()
    {
        CancelInvoke("Speed");
    }

	void Update()
	{
        Vector3 heroPos = GameObject.Find("Hero").transform.position;
        // A hero at y 50 puts the layer at about 4.08.
        transform.position = new Vector3(transform.position.x, 5.0809965f - (heroPos.y * 0.02f), transform.position.z);
	}
}
