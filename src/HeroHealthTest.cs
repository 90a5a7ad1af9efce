/*
 * Previews the health value held in heroHealthVec, a public field editable in the Inspector.
 * OnEnable builds two reusable speed-based tweens, one scaling OScale's x and one moving OVector's
 * material _Coord. Update retargets and restarts both every frame, so edits show at once.
 */
using UnityEngine;
using MovementEffects;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using PathologicalGames;

public class HeroHealthTest : MonoBehaviour
{
    public GameObject OScale;
    public GameObject OVector;

    public Vector4 heroHealthVec;
    Image HealthBarImage;

    Tweener tween;
    Tweener tween2;


    private void Awake()
    {
        HealthBarImage = OVector.gameObject.GetComponent<Image>();
    }

    private void OnEnable()
    {
        
            tween = OScale.transform
                .DOScale(new Vector3(heroHealthVec.z,1f,1f), 5f)
                .SetEase(Ease.Flash)
                .SetSpeedBased()
                .SetAutoKill(false);

        // This factor is 0.1138 where HeroHealth uses 0.11375, so a z of 8 gives about 0.0004
        // rather than 0.
        tween2 = HealthBarImage.material
            .DOVector(new Vector4(1f, 1f, -1f * (0.91f - 0.1138f * heroHealthVec.z), 0f), "_Coord", 5f)
            .SetEase(Ease.Flash)
            .SetSpeedBased()
            .SetAutoKill(false);
    }

    private void Update()
    {
        tween.ChangeEndValue(heroHealthVec, true).Restart();
        tween2.ChangeEndValue(heroHealthVec, true).Restart();
    }

    public void UpdateBar(float life)
    {
    }
}
