/*
 * Drives a boss health bar by tweening the "_Coord" vector on the Image's material. UpdateBar maps
 * the remaining life onto that vector's z component.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

public class BossHealth : MonoBehaviour
{
    Vector4 bossHealthVec;
    Image bossHealthBarImage;
    public Tweener tween;
    private bool barActivated;

    private void Awake()
    {
        bossHealthBarImage = gameObject.GetComponent<Image>();
    }

    void OnEnable()
    {
        barActivated = false;
        Invoke("ZeroBar", 1f);
    }

    IEnumerator<float> SetBar()
    {
        bossHealthBarImage.material.SetVector("_Coord", new Vector4(1f, 1f, -.91f, 0f));
        // Speed-based, so 5 is a rate, not a duration. Auto-kill is off so UpdateBar can restart
        // this same tween with new end values.
        tween = bossHealthBarImage.material
            .DOVector(bossHealthVec, "_Coord", 5f)
            .SetEase(Ease.Flash)
            .SetSpeedBased()
            .SetAutoKill(false);
        yield return Timing.WaitForSeconds(2f);
        yield return 0;
    }

    public void UpdateBar(float life, float fullLife)
    {
        // z = 0.61 * life / fullLife - 0.91. Full life gives -0.30, half gives -0.605, and zero
        // gives -0.91, the value that ZeroBar and SetBar write.
        bossHealthVec = new Vector4(1f, 1f, -1f * (-.61f / fullLife) * life - .91f, 0f);
        if (!barActivated)
        {
            Timing.RunCoroutine(SetBar());
            barActivated = true;
        }
        tween.ChangeEndValue(bossHealthVec, true).Restart();

    }
    public void ZeroBar()
    {
        bossHealthBarImage.material.SetVector("_Coord", new Vector4(1f, 1f, -.91f, 0f));
    }
}
