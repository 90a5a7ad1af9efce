/*
 * Builds a stepped background building from TestCube pieces, one row per unit of height, and
 * stores its size in the public fields. Initiate and Initiate2 differ only in colour and a
 * one-unit extra z offset. Rows up to joinHeight are full length unless gapPreviousRef is set.
 * Each row above that is 0.2 shorter per step, and rows that would be under 1 unit long are
 * skipped.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DigitalRubyShared;
using DG.Tweening;

public class BackgroundSpawner : MonoBehaviour {

	private GameData gameDataRef;
	public GameObject gameManagerRef;
	private GameObject cam;
	float z, RandX;
	public GameObject TestCube;

	void Awake ()
	{
		gameDataRef = gameManagerRef.GetComponent <GameData> ();

	}
	public int length, joinHeight, height;
	public void Initiate(int lengthRef, float spawnBackPosRef, bool gapPreviousRef)
	{
		// The int overload excludes the top, so height is 5 to 15.
		int height = Random.Range (5, 16);
		float width = 0.2f;
		int gapHeight = Mathf.RoundToInt (height * Random.Range (0.1f, 0.3f));
		// height / Random.Range(2, 5) is integer division, so there is nothing left for CeilToInt
		// to round: height 11 over 3 gives 3.
		int joinHeight = Mathf.CeilToInt (height / Random.Range (2, 5));
		Color color = new Vector4 (0.498f, 0.5412f, 0.9608f, 1);
		for (int y = 0; y < height; y++) 
		{
				// With lengthRef 3 and joinHeight 3, row 8 is 3 − 0.2·5 = 2 long and is kept. Rows
				// below joinHeight come out longer than lengthRef and always pass.
				if (lengthRef - width * (y - joinHeight) >= 1)
				{
					GameObject itemFarBack;
					if (y <= joinHeight && !gapPreviousRef)
					{
						// Each lower row is shifted left by half of 0.2·y, e.g. 0.3 at row 3.
						itemFarBack = TestCube.Spawn(gameObject.transform.position + Vector3.up * y - (Vector3.right * (width * y)) / 2,Quaternion.Euler(0,0,0));
						itemFarBack.transform.localScale = new Vector3(lengthRef,1,1);
					}
					else
					{
						// At row 5 with joinHeight 3 the x offset is 0.5 − 0.6 = −0.1 and the
						// scale below is 3 − 0.4 = 2.6.
						itemFarBack = TestCube.Spawn(gameObject.transform.position + Vector3.up * y + (Vector3.right * (width * y)) / 2 - Vector3.right * joinHeight * width,Quaternion.Euler(0,0,0));
						itemFarBack.transform.localScale = new Vector3(lengthRef - width * (y - joinHeight),1,1);
					}
						itemFarBack.GetComponent<SpriteRenderer>().color = color;
					itemFarBack.transform.parent = transform;
				}
		}
		// The x is set directly to spawnBackPosRef, y drops 5 from the current world height, and z
		// is nudged by 0.1 to 0.5.
		transform.localPosition = new Vector3 (spawnBackPosRef, transform.position.y - 5, transform.position.z+ Random.Range (0.1f,0.5f));
		// The locals height and joinHeight hide these fields inside the method, so the values only
		// reach the fields here.
		this.length = lengthRef;
		this.height = height;
		this.joinHeight = joinHeight;
}
	public void Initiate2(int lengthRef, float spawnBackPosRef, bool gapPreviousRef)
	{
		int height = Random.Range (5, 16);
		float width = 0.2f;
		int gapHeight = Mathf.RoundToInt (height * Random.Range (0.1f, 0.3f));
		int joinHeight = Mathf.CeilToInt (height / Random.Range (2, 5));
		Color color = new Vector4 (0.604f, 0.635f, 0.961f, 1);
		for (int y = 0; y < height; y++) 
		{
			if (lengthRef - width * (y - joinHeight) >= 1)
			{
				GameObject itemFarBack;
				if (y <= joinHeight && !gapPreviousRef)
				{
					itemFarBack = TestCube.Spawn(gameObject.transform.position + Vector3.up * y - (Vector3.right * (width * y)) / 2,Quaternion.Euler(0,0,0));
					itemFarBack.transform.localScale = new Vector3(lengthRef,1,1);
				}
				else
				{
					itemFarBack = TestCube.Spawn(gameObject.transform.position + Vector3.up * y + (Vector3.right * (width * y)) / 2 - Vector3.right * joinHeight * width,Quaternion.Euler(0,0,0));
					itemFarBack.transform.localScale = new Vector3(lengthRef - width * (y - joinHeight),1,1);
				}
				itemFarBack.GetComponent<SpriteRenderer>().color = color;
				itemFarBack.transform.parent = transform;
			}
		}
		// Matches Initiate except for the extra 1 on z.
		transform.localPosition = new Vector3 (spawnBackPosRef, transform.position.y - 5, transform.position.z+ Random.Range (0.1f,0.5f) + 1);
		this.length = lengthRef;
		this.height = height;
		this.joinHeight = joinHeight;
	}
}
