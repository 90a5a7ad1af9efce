/*
 * Declares a tile's explosion prefab, life, renderer and material fields without any methods using
 * them.
 */
using UnityEngine;
using MovementEffects;
using DarkTonic.MasterAudio;

public class PlatformNoEdge : MonoBehaviour {

	public GameObject GreenExplosion;
	public float platformLife = 2.4f; 
	SpriteRenderer thisRender;
	SpriteRenderer edgeRender;

	public Material AtlasMaterial;


	GameData gameDataRef;
	bool gameDataRefBool;
	
}
