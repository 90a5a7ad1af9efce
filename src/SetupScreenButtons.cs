/*
 * Handles the setup screen's buttons: each plays a sound and hands its visual transition to the
 * SetupUIFX component on the "Setup UI" object, while MEC coroutines wait out those effects before
 * switching the StateManager to the start screen or the play state. Starting play hides the banner
 * and, for players without the purchase flag, sometimes goes through a rewarded video ad whose
 * result callback then starts play. The how-to pages are reached by sliding the camera up and
 * back, and their page count wraps between 1 and 8.
 */
using DarkTonic.MasterAudio;
using MovementEffects;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SetupScreenButtons : MonoBehaviour
{
    public GameObject BackToMenuButtonRef;
    public GameObject DemoDisplayRef;

    /// <summary>
    /// Filled in Start from the scene; the coroutines and ad callback below use manager and
    /// gameDataRef.
    /// </summary>
    private GameObject CameraRef;
    private StateManager manager;
    private GameData gameDataRef;

    // Use this for initialization
    private void Start()
    {
        //Get some refences

        manager = GameObject.Find("GameManager").GetComponent<StateManager>();
        CameraRef = GameObject.Find("Camera");
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
    }

    //Back To Menu Button
    public void OnBackToMenuButton()
    {
        // CancelWith ties the coroutine to this object, so it stops if the object goes away
        // mid-transition.
        Timing.RunCoroutine(OnBackToMenuFX().CancelWith(gameObject));
    }

    //Back To Menu Button FX
    private IEnumerator<float> OnBackToMenuFX()
    {
        MasterAudio.PlaySound("Back");

        // Hides the banner held by GameData before leaving, as the start path does too.
        GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();

        //Make this button uninteractable
        BackToMenuButtonRef.GetComponent<Button>().interactable = false;

        //Trigger previous screen FX script
        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().ActivatePreviousScreenFX();

        // The half-second wait lets the previous-screen effect play before the state switch
        // replaces the screen.
        yield return Timing.WaitForSeconds(0.5f);

        //Transition to Previous state
        manager.SwitchState(new StartScreen(manager));

        yield return 0;
    }

    //Start Button
    public void OnStartButton()
    {
        MasterAudio.PlaySound("Menu Button");

        Timing.RunCoroutine(NextScreenFX().CancelWith(gameObject));
    }

    private IEnumerator<float> NextScreenFX()
    {
        GameObject.Find("GameManager").GetComponent<GameData>().bannerView.Hide();

        //Trigger next screen FX script
        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().ActivateNextScreenFX();

        // Waits for the next-screen effect to finish before anything else happens.
        yield return Timing.WaitForSeconds(1.5f);

        //Transition to Play state
        if (Random.Range(1, 15) == 1 && !gameDataRef.purchased)
        {
            // Random.Range with int bounds excludes the upper bound, so the roll is 1 to 14 and an
            // ad is tried about one time in fourteen, never once the purchase flag is set.
            ShowRewardedAd();
        }
        else
        {
            // Ready is called on GameData before the switch to PlayState; every path into play in
            // this class keeps that order.
            GameObject.Find("GameManager").GetComponent<GameData>().Ready();
            manager.SwitchState(new PlayState(manager));
        }

        yield return 0;
    }

    // ads
    public void ShowRewardedAd()
    {

        // If no rewarded video is loaded, play starts at once instead of waiting for one.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // HandleShowResult runs later, when the ad closes.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            GameObject.Find("GameManager").GetComponent<GameData>().Ready();
            manager.SwitchState(new PlayState(manager));
        }

        // This sound plays in both branches, just after the ad is requested or play has begun.
        MasterAudio.PlaySound("Back");
    }

    private void HandleShowResult(ShowResult result)
    {
        // Finished, skipped and failed all lead to the same Ready call and PlayState switch; only
        // the log differs, so the player is never blocked by the ad outcome.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameObject.Find("GameManager").GetComponent<GameData>().Ready();
                manager.SwitchState(new PlayState(manager));

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                GameObject.Find("GameManager").GetComponent<GameData>().Ready();
                manager.SwitchState(new PlayState(manager));
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                GameObject.Find("GameManager").GetComponent<GameData>().Ready();
                manager.SwitchState(new PlayState(manager));
                break;
        }
    }

    private void OnIncreaseAttackButton()
    {
    }

    private void OnDecreasedAttackButton()
    {
    }

    private void OnIncreaseHealthButton()
    {
    }

    private void OnDecreasedHealthButton()
    {
    }

    private void OnIncreaseFuelButton()
    {
    }

    private void OnDecreasedFuelButton()
    {
    }

    private void OnIncreaseJumpButton()
    {
    }

    private void OnDecreasedJumpButton()
    {
    }

    private void OnIncreaseSPButton()
    {
    }

    private void OnDecreasedSPButton()
    {
    }

    public void OnPurchaseButton()
    {
        // Sets the purchase flag directly, then has the SkillPoint component on Setup UI refresh
        // before the same back-from-purchase transition its own button runs.
        GameObject.Find("GameManager").GetComponent<GameData>().purchased = true;
        GameObject.Find("Setup UI").GetComponent<SkillPoint>().RefreshAll();
        GameObject.Find("Setup UI").GetComponent<SkillPoint>().CheckAttackPoint();
        Debug.Log("End of Purchase");

        OnBackFromPurchase();
    }

    public void OnHowToButton()
    {
        MasterAudio.PlaySound("Menu Button");

        Timing.RunCoroutine(HowToFX().CancelWith(gameObject));

        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().OnHowToButtonFX();
    }

    private IEnumerator<float> HowToFX()
    {
        // Slides the camera up to y 34 to show the how-to screen; BackToConfigurationFX returns it
        // to -0.5. The coroutine only starts the tween and ends.
        CameraRef.transform.DOLocalMoveY(34f, 0.5f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    public void OnBackToConfiguration()
    {
        MasterAudio.PlaySound("Menu Button");

        Timing.RunCoroutine(BackToConfigurationFX().CancelWith(gameObject));

        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().OnBackToConfigurationFX();
    }

    private IEnumerator<float> BackToConfigurationFX()
    {
        CameraRef.transform.DOLocalMoveY(-0.5f, 0.5f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    public void OnBackFromPurchase()
    {
        MasterAudio.PlaySound("Menu Button");

        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().OnBackFromPurchaseButtonFX();
    }

    public void OnUpgradeButton()
    {
        MasterAudio.PlaySound("Menu Button");

        GameObject.Find("Setup UI").GetComponent<SetupUIFX>().OnUpgradeButtonFX();
    }

    public void OnHowToLeft()
    {
        // Pages run 1 to 8: stepping left from 1 gives 0, which wraps to 8.
        DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount--;
        if (DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount <= 0)
        {
            DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount = 8;
        }
        // Refreshes the shown demo after the count changes.
        DemoDisplayRef.GetComponent<HowToScreen>().checkDemoDisplay();

        MasterAudio.PlaySound("Menu Button");
        Debug.Log(DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount);
    }

    public void OnHowToRight()
    {
        // Stepping right from 8 gives 9, which wraps to 1.
        DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount++;
        if (DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount >= 9)
        {
            DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount = 1;
        }
        DemoDisplayRef.GetComponent<HowToScreen>().checkDemoDisplay();

        MasterAudio.PlaySound("Menu Button");
        Debug.Log(DemoDisplayRef.GetComponent<HowToScreen>().demoDisplayCount);
    }
}
