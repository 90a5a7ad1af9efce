using UnityEngine;
using MovementEffects;

/// <summary>
/// Holds no behaviour; Start and Update are empty.
/// </summary>
public class TestMaterial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}


}
