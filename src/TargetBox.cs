/*
 * Plays a lock-on marker effect on each enable: the sprite starts transparent at scale 1.3, then
 * shrinks to 1, rotates to zero and fades in over 0.5 s, and is recycled after one second.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using MovementEffects;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class TargetBox : MonoBehaviour
{
	SpriteRenderer thisRender;
	private Sequence lockSequence;

	void Awake()
	{
		thisRender = GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	void OnEnable()
	{
		thisRender.color = new Vector4(1, 1, 1, 0);
		transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
		Timing.RunCoroutine (LockTarget().CancelWith(gameObject));
	}

	IEnumerator<float> LockTarget()
	{
		lockSequence = DOTween.Sequence();
		// Append and Join return the Sequence, so each chained SetEase sets the whole sequence's
		// ease, not one tween's.
		lockSequence.Append(transform.DOScale(1.0f, 0.5f)).SetEase(Ease.Linear).Join(transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f)).
		SetEase (Ease.Linear).Join(thisRender.DOColor (new Vector4 (1, 1, 1, 1), 0.5f)).SetEase(Ease.Linear);
		yield return Timing.WaitForSeconds (1.0f);

		gameObject.Recycle ();

		yield return 0f;

	}

}
