using DG.Tweening;
using UnityEngine;

/// <summary>
/// The body's idle bob, in step with the 1 s bobs of HeroHead, HeroHands and HeroGun. HeroControl
/// only fetches this component; the body's flashes use its SpriteRenderer directly.
/// </summary>
public class HeroBody : MonoBehaviour {

	Sequence bodyMoveSequence;

	void Start () {
		// Up and back to the rest height, so each loop starts where the last one ended.
		float restY = transform.localPosition.y;
		bodyMoveSequence = DOTween.Sequence ().SetLoops (-1);
		bodyMoveSequence.Append (transform.DOLocalMoveY (restY + 0.02f, 0.5f).SetEase (Ease.InOutSine))
			.Append (transform.DOLocalMoveY (restY, 0.5f).SetEase (Ease.InOutSine));
	}
}
