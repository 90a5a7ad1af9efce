/*
 * Drives a health bar through its material's _Coord vector. The first UpdateBar after each enable
 * creates one reusable tween, and later calls retarget it from the bar's current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using PathologicalGames;
public class HeroHealth : MonoBehaviour
{
    Vector4 heroHealthVec;
    Image HealthBarImage;


    Tweener tween;
    bool barActivated;

    private void Awake()
    {
        HealthBarImage = gameObject.GetComponent<Image>();
    }

    private void OnEnable()
    {
        barActivated = false;
    }

    IEnumerator<float> SetBar()
    {
        HealthBarImage.material.SetVector("_Coord", new Vector4(1f, 1f, -0.91f, 0f));

        // SetSpeedBased turns 5 into a rate in units per second, and SetAutoKill(false) keeps the
        // tween alive for later ChangeEndValue calls.
        tween = HealthBarImage.material
            .DOVector(heroHealthVec, "_Coord", 5f)
            .SetEase(Ease.Flash)
            .SetSpeedBased()
            .SetAutoKill(false);

        yield return 0f;
    }

    public void UpdateBar(float life)
    {
        // A life of 8 reaches 0, while 2 gives -0.6825.
        heroHealthVec = new Vector4(1f, 1f, -1f * (0.91f - 0.11375f * life), 0f);

        if (!barActivated)
        {
            Timing.RunCoroutine(SetBar());
            barActivated = true;
        }
        tween.ChangeEndValue(heroHealthVec, true).Restart();
    }
}
