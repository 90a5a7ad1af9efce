/*
 * Drives a boss health bar drawn by a shader on a UI Image. Every frame it maps Life against
 * FullLife to the z of the material's _Coord vector, then retargets one reusable tween toward that
 * value. SetBar builds the tween on each enable, and UpdateBar does nothing until SetBar has set
 * canUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MovementEffects;
using DarkTonic.MasterAudio;

public class TestScript3 : MonoBehaviour {

    public Tweener tween;
    public bool canUpdate;

    public float Life = 10;
    public float FullLife = 10;

    public Vector4 bossHealthVec;
    public Image bossHealthBarImage;

    void Awake() {
        bossHealthBarImage = gameObject.GetComponent<Image>();
    }

    void OnEnable() {
        canUpdate = false;
        Timing.RunCoroutine(SetBar());
    }

    IEnumerator<float> SetBar() {
        bossHealthVec = new Vector4(1, 1, -0.7f, 0);
        bossHealthBarImage.material.SetVector("_Coord", new Vector4(1, 1, -0.91f, 0));
        // Speed-based with a speed of 1, so z moves one unit per second. Turning auto-kill off
        // keeps the tween alive so UpdateBar can retarget it.
        tween = bossHealthBarImage.material.DOVector(bossHealthVec,
                                                    "_Coord",            //property name
                                                    1).SetEase(Ease.Flash)
                                                    .SetSpeedBased(true)
                                                    .SetAutoKill(false);
        canUpdate = true;
        yield return 0f;
    }

    void Update () {

        UpdateBar(Life, FullLife);

        if (Input.GetKeyDown("x")) {
            Debug.Log("Refreshed");
            // UpdateBar overwrites this change on the next frame whenever canUpdate is true.
            bossHealthVec -= new Vector4(0, 0, 0.2f, 0);
        }
        if (Input.GetKeyDown("z")) {
            Debug.Log("Refreshed");
            bossHealthVec += new Vector4(0, 0, 0.2f, 0);
        }
    }

    public void UpdateBar(float life, float fullLife) {
        if (canUpdate) {
            // Full life gives -0.30, half gives -0.605 and zero gives -0.91. fullLife must not be
            // 0.
            bossHealthVec = new Vector4(1, 1, -(-0.61f / fullLife) * life - 0.91f, 0);
            tween.ChangeEndValue(bossHealthVec, true).Restart();
        }
    }
}
