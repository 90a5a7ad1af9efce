/*
 * Animates a held gun with an idle sway sequence that loops from Start. Shoot pauses the sway,
 * plays a quick recoil and restarts the sway 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;

public class HeroGun : MonoBehaviour
{
    Sequence gunMoveSequence;
    Sequence gunShootSequence;

    private void Start()
    {
        gunMoveSequence = DOTween.Sequence();

        // One cycle lasts 1 s: in 0.5 s the gun moves to (0.1, 0.1) while tilting 20 degrees on z,
        // then in 0.5 s it returns to (-0.1, 0) and level, and -1 repeats this forever.
        gunMoveSequence
            .SetLoops(-1)
            .Append(
                transform.DOLocalMove(new Vector3(0.1f, 0.1f, -0.02f), .5f)
            ).SetEase(Ease.Linear)
            .Join(
                transform.DOLocalRotate(Vector3.zero + Vector3.forward * 20f, .5f)
            ).SetEase(Ease.Linear)
            .Append(
                transform.DOLocalMove(new Vector3(-0.1f,0f, -0.02f), .5f)
            ).SetEase(Ease.Linear)
            .Join(
                transform.DOLocalRotate( Vector3.zero, .5f)
            ).SetEase(Ease.Linear);
    }

    public void Shoot()
    {
        StopAllCoroutines();
        Timing.RunCoroutine(IEShoot().CancelWith(gameObject));
    }

    IEnumerator<float> IEShoot()
    {
        // Snapping to the sway's end pose first makes every recoil start from the same place.
        gameObject.transform.localPosition = new Vector3(-0.1f, 0f, -0.02f);
        gameObject.transform.localEulerAngles = Vector3.zero;

        gunMoveSequence.Pause();

        gunShootSequence = DOTween.Sequence();

        gunShootSequence
            .Append(
                transform.DOLocalMove(new Vector3(0.1f, 0f, -0.02f), .1f)
            ).SetEase(Ease.Linear)
            .Append(
                transform.DOLocalMove(new Vector3(-0.1f, 0f, -0.02f), .1f)
            ).SetEase(Ease.Linear);

        // The 0.2 s recoil ends inside this 0.3 s wait, leaving 0.1 s at rest before the sway
        // restarts from its beginning.
        yield return Timing.WaitForSeconds(.3f);

        gunMoveSequence.Restart();
    }
}
