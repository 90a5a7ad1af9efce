/*
 * Spins the object one turn about its local Z axis each second at steady speed while enabled;
 * disabling kills the tween.
 */
using DG.Tweening;
using UnityEngine;

public class Rotation : MonoBehaviour
{
    private Tweener tween;
    private float elapsedTime;

    private void OnEnable()
    {
        tween = transform.DOLocalRotate(Vector3.zero + new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd)
            .SetEase(Ease.Linear)
            .SetLoops(-1);
    }

    private void OnDisable()
    {
        tween.Kill();
    }
}
