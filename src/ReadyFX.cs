/*
 * Spins this UI element a full turn about its local X axis in one second, then holds for one
 * second, repeating forever.
 */
using DG.Tweening;
using UnityEngine;

public class ReadyFX : MonoBehaviour
{
    public Sequence rotateSequence;

    // Start is called before the first frame update
    private void Start()
    {
        rotateSequence = DOTween.Sequence().SetLoops(-1);
        rotateSequence
            .Append(GetComponent<RectTransform>().DOLocalRotate(new Vector3(360, 0, 0), 1, RotateMode.LocalAxisAdd))
            .Append(GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 0), 1, RotateMode.LocalAxisAdd));
    }
}
