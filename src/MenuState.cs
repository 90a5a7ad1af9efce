using UnityEngine;

/// <summary>
/// Unlike the other states, this is a MonoBehaviour with empty Start and Update.
/// </summary>
public class MenuState : MonoBehaviour 
{

	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
