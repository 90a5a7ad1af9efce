/*
 * Animates a laser aim line on Start: a wide, thin scale grows to 0.2 in Y while turning red over
 * 0.3 s, then it blinks.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Test : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		StartCoroutine("Play");
	}

	// コルーチン
	IEnumerator Play()
	{
		SpriteRenderer LaserAimSpriteRef = transform.GetComponent<SpriteRenderer>();
		transform.localScale = new Vector3 (50, 0.1f, 1);

		DG.Tweening.Sequence laserAimSequence = DG.Tweening.DOTween.Sequence();
		laserAimSequence.Append(transform.DOScaleY (0.2f, 0.3f)).Join(LaserAimSpriteRef.DOColor (Color.red, 0.3f)).SetEase(Ease.InQuint);
		yield return laserAimSequence.WaitForCompletion ();
		DG.Tweening.Sequence laserAimBlinkSequence = DG.Tweening.DOTween.Sequence ();
		// SetLoops(-1) repeats without end; each red/white cycle takes 0.1 s.
		laserAimBlinkSequence.Append (LaserAimSpriteRef.DOColor (Color.red, 0.05f)).Append (LaserAimSpriteRef.DOColor (Color.white, 0.05f)).SetLoops(-1);

		yield return 0;
	}

} 
