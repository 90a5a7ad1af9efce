/*
 * Drives a fuel bar by tweening the _Coord vector of its Image's material. The first UpdateBar
 * after each enable creates a reusable tween that starts from the empty position, and later calls
 * retarget that same tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovementEffects;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class HeroFuel : MonoBehaviour
{
    Vector4 heroFuelVec;
    Image FuelBarImage;

    Tweener tween;
    bool barActivated;

    private void Awake()
    {
        FuelBarImage = gameObject.GetComponent<Image>();
    }

    private void OnEnable()
    {
        barActivated = false;
    }

    IEnumerator<float> SetBar()
    {
        FuelBarImage.material.SetVector("_Coord", new Vector4(1f, 1f, -0.91f, 0f));

        tween = FuelBarImage.material
            .DOVector(heroFuelVec, "_Coord", 5f)
            .SetEase(Ease.Flash)
            .SetSpeedBased()
            .SetAutoKill(false);

        yield return 0f;
    }

    public void UpdateBar(float fuel, float cost)
    {
        // Fuel maps linearly to z: 0 gives -0.91, the value SetBar starts from, 8 gives 0, and 4
        // gives -0.455.
        heroFuelVec = new Vector4(1f, 1f, -1f * (0.91f - 0.11375f * fuel), 0f);
        if (!barActivated)
        {
            Timing.RunCoroutine(SetBar());
            barActivated = true;
        }
        // Passing true snaps the tween's start to the current value, so each change animates from
        // where the bar is now.
        tween.ChangeEndValue(heroFuelVec, true).Restart();
    }
}
