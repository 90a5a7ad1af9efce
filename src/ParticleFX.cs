using UnityEngine;

public class ParticleFX : MonoBehaviour {
	
	// Public
	public GameObject WhiteBoxRef;
	

	//Private
	private GameObject cam;
	private GameObject[] WhiteBoxChild;
	
	// Hide
	[HideInInspector]
	public int Size;
	
	// Functions
	void Start()
	{
		cam = GameObject.Find("Main Camera");
		// Drawn per burst here: Unity allows no Random call while it constructs the component.
		Size = Random.Range(5,9);
		WhiteBoxChild = new GameObject[Size];
		Effect();
	}
	
	
	
	void Effect () 
	{
		// The loop starts at 1, so a Size of 6 spawns five pieces.
		for(int i = 1 ; i < Size ; i ++)
		{
			// create at this thisTransform point
			WhiteBoxChild[i] = Instantiate(WhiteBoxRef, this.transform.position, Quaternion.Euler(0f,0f,0f));
			// set parent
			WhiteBoxChild[i].transform.parent = this.transform;
			
			// for velocity
			Vector3 Vel = WhiteBoxChild[i].GetComponent<Rigidbody>().velocity;
			Vel.x = Random.Range(-5f,5f);
			// Integer Random.Range excludes the top value, so the upward speed is a whole number
			// from 1 to 4.
			Vel.y = Random.Range(1,5);
			WhiteBoxChild[i].GetComponent<Rigidbody>().velocity = Vel;
			
			// Set initial colour
			WhiteBoxChild[i].gameObject.GetComponent<Renderer>().material.color = new Color(0f,133f/255f,229f/255f,1f);
		}
		
		
		
	}
	
	
	void FixedUpdate()
	{
		// The burst removes itself once it is more than 15 units behind the camera on x.
		if(this.transform.position.x < cam.transform.position.x - 15f)
		{
			Destroy(this.gameObject);
		}
	}
	
}
