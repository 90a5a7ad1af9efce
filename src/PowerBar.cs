/*
 * Shows a 45-segment meter that fills as coins arrive and, when the count reaches 100, spawns one
 * of three power-up objects above itself. Awake picks the power and its icon first, then builds
 * the segments as children. Update lights segments from PowerCount every frame, and PickUpCoins
 * adds coins and resets the count after the spawn.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using DarkTonic.MasterAudio;

public class PowerBar : MonoBehaviour {
	public float PowerCount;
	public GameObject White;
	GameObject[] whiteRef;
	public GameObject PowerTypeRef;
	SpriteRenderer childRender;
	GameObject selectedPower;
	public Sprite PowerPlaneSprite;
	public Sprite PowerGemSprite;
	public Sprite PowerDroneSprite;
	public GameObject PowerPlaneRef;
	public GameObject PowerGemRef;
	public GameObject PowerDroneRef;
	
	// Use this for initialization
	void Awake () {
		childRender = PowerTypeRef.transform.GetComponent<SpriteRenderer> ();
		PowerCount = 0;
		// Must follow the childRender lookup, since randomPower writes the chosen icon into it.
		randomPower ();
		whiteRef = new GameObject[45];
		for (int a = 1; a <= 45; a++) {
			whiteRef [a - 1] = White.Spawn (new Vector3 (6.4f, 11.8f + a * 0.1f, 0), Quaternion.Euler (0, 0, 0));
			whiteRef [a - 1].transform.SetParent (gameObject.transform);
			whiteRef [a - 1].transform.localScale = new Vector3 (0.625f, 0.05f, 1f);
			whiteRef [a - 1].transform.localPosition = new Vector3 (-0.75f, -0.55f + (a - 1) * 0.025f, 0);
			// Green falls from 248/255 at a = 1 to 30/255 at a = 45 while blue rises to 14/255,
			// shading the bar from yellow at the bottom to red at the top.
			whiteRef [a - 1].transform.GetComponent<SpriteRenderer> ().color = new Vector4 (1, (248 - ((a - 1f) / 44) * 218) / 255, ((a - 1f) / 44) * 14 / 255, 1);
		}
	}

	void randomPower() {
		int randomNumber = UnityEngine.Random.Range (1, 4);
		if (randomNumber == 1) {
			childRender.sprite = PowerDroneSprite;
			selectedPower = PowerDroneRef;
		}
		if (randomNumber == 2) {
			childRender.sprite = PowerPlaneSprite;
			selectedPower = PowerPlaneRef;
		}
		if (randomNumber == 3) {
			childRender.sprite = PowerGemSprite;
			selectedPower = PowerGemRef;
		}
	}

	// Update is called once per frame
	void Update () {
		for (int a = 1; a <= 45; a++) {
			// Segment a is lit while a < PowerCount * 0.45; at 50 coins the limit is 22.5, so the
			// lowest 22 show.
			if (a < PowerCount/100f * 45) {
				whiteRef [a - 1].SetActive (true);
			} else {
				whiteRef [a - 1].SetActive (false);
			}
		}
	}

	public void PickUpCoins(int coins) {
		PowerCount += coins;
		// Only an exact total of 100, such as 90 plus 10, resets the count and spawns the power 3
		// units above the bar.
		if (PowerCount == 100) {
			PowerCount = 0;
			selectedPower.Spawn(transform.position + Vector3.up * 3, Quaternion.Euler (0, 0, 0));
		}
	}
}
