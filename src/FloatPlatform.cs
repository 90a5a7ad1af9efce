/*
 * Moves the object endlessly 3 units up, back, 3 units down and back, 2s per leg, in an 8s cycle
 * eased by Ease.Flash.
 */
using UnityEngine;
using MovementEffects;
using DG.Tweening;

public class FloatPlatform : MonoBehaviour {
    private Sequence floatSequence;
    void Start()
    {
        Vector3 startPosition = transform.position;
        floatSequence = DOTween.Sequence().SetLoops(-1).SetEase(Ease.Flash);
        floatSequence.Append(transform.DOLocalMove(startPosition + Vector3.up * 3f, 2f)).Append(transform.DOLocalMove(startPosition, 2f)).Append(transform.DOLocalMove(startPosition - Vector3.up * 3f, 2f)).Append(transform.DOLocalMove(startPosition, 2f));
    }
}
