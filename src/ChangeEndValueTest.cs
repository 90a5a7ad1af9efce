/*
 * Every frame, sets the kept scale tween's end value from scaleX and restarts it.
 */
using UnityEngine;
using DG.Tweening;

public class ChangeEndValueTest : MonoBehaviour {
	Tweener tween;
	public float scaleX;
	void Start () {

		tween = transform.DOScale(new Vector3 (scaleX, 1,1), 2).SetAutoKill (false);
	}
	void Update () {
		tween.ChangeEndValue (scaleX, true).Restart ();
	}
}
