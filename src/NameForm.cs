/*
 * Checks a name typed into a UI text field. An empty entry flashes the placeholder red; otherwise
 * the name is saved in PlayerPrefs and the start screen is entered through the camera's
 * SplashScreenUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine.UI;
using DG.Tweening;

public class NameForm : MonoBehaviour
{
    public GameObject NameBox;
    public GameObject PlaceholderBox;

    private void Start()
    {
        
    }

    public void SubmitName()
    {
        if (NameBox.GetComponent<Text>().text==string.Empty)
        {
            Timing.RunCoroutine(PlaceholderBoxFlash().CancelWith(gameObject));
        }
        else
        {
            PlayerPrefs.SetString("PlayerName", NameBox.GetComponent<Text>().text);
            GameObject.Find("Camera").GetComponent<SplashScreenUI>().EnterStartScreen();
        }
        
    }

    IEnumerator<float> PlaceholderBoxFlash()
    {
        // The placeholder goes red over 0.3 s, then back to a half-transparent grey over 0.2 s.
        PlaceholderBox.GetComponent<Text>().DOColor(new Vector4(1, 0, 0, 1), 0.3f).SetEase(Ease.Linear);
        yield return Timing.WaitForSeconds(0.3f);
        PlaceholderBox.GetComponent<Text>().DOColor(new Vector4(0.196f, 0.196f, 0.196f,0.5f), 0.2f).SetEase(Ease.Linear);
        yield return 0f;
    }
}
