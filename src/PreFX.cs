/*
 * Animates the HUD and full-screen transitions with DOTween. At start it opens the screen and
 * slides in the health, fuel and time panels. When the boss health bar enters or leaves, it
 * rearranges those panels, and for pause and game over it covers the screen with a colored
 * overlay. Start caches the camera, GameData and BossHealth, then calls StartFX. Boss, pause and
 * game-over effects run as coroutines under the shared tag "PreFXCoroutines", so KillAll stops
 * them all at once. Game over hides the HUD and shows the end buttons through ShowButtons.
 * ShowRewardedAd and HandleShowResult handle a rewarded video that can set GameData.trial.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Advertisements;

public class PreFX : MonoBehaviour
{
    /// <summary>
    /// PauseFX looks the camera up again by name before using it.
    /// </summary>
    GameObject cameraRef;
    CameraView camScript;
    GameData gameDataRef;
    //Bars & Health
    public GameObject HealthBarRef;
    public GameObject FuelBarRef;
    public GameObject BossHealthBar;
    BossHealth bossHealthScript;
    public GameObject WarpBarRef;
    public GameObject BaseBottom;
    public GameObject GameTimeRef;
    GameObject score;
    public GameObject PlatformSpawnerRef;
    public GameObject PauseButtonRef;
    public GameObject SpecialBarLeftRef;
    public GameObject SpecialBarMidRef;
    public GameObject SpecialBarRightRef;

    //Pasue Menu Buttons
    public GameObject RestartButtonRef;
    public GameObject SetupButtonRef;
    public GameObject MainMenuButtonRef;
    public GameObject YesTrialRef;
    public GameObject NoTrialRef;
    public GameObject TrialNoticeRef;

    //NSBox
    public GameObject NextScreenBlackLeftFXRef;
    public GameObject NextScreenBlackRightFXRef;
    public GameObject NextScreenBlackFXRef;
    public GameObject NextScreenGreyFXRef;
    public GameObject NextScreenWhiteFXRef;
    public GameObject NextScreenFXRef;
    /// <summary>
    /// moveBars is set only by BossHealthEnterCo, and GameOverFX kills it so the bars it moves stop
    /// animating once they are hidden.
    /// </summary>
    Sequence moveBars;
    void Start()
    {
        MasterAudio.PlaySound("Plasma Dash fast play loop");
        cameraRef = GameObject.Find("Main Camera");
        camScript = cameraRef.GetComponent<CameraView>();
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        bossHealthScript = BossHealthBar.GetComponent<BossHealth>();
        StartFX();
    }
    public void StartFX()
    {
        // Both black panels start at y -2000 and scaled 8 by 40. Their X scale then shrinks to 0
        // over 2 s, which opens the screen sideways.
        NextScreenBlackLeftFXRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -2000, 0);
        NextScreenBlackRightFXRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -2000, 0);
        NextScreenBlackLeftFXRef.GetComponent<RectTransform>().localScale = new Vector3(8, 40, 0);
        NextScreenBlackRightFXRef.GetComponent<RectTransform>().localScale = new Vector3(8, 40, 0);
        NextScreenBlackLeftFXRef.GetComponent<RectTransform>().DOScaleX(0, 2).SetEase(Ease.OutExpo);
        NextScreenBlackRightFXRef.GetComponent<RectTransform>().DOScaleX(0, 2).SetEase(Ease.OutExpo);

        // The boss bar starts empty, parked at y 1000. BossHealthEnterCo brings it to y -320 and
        // BossHealthExitCo sends it back to 1000.
        bossHealthScript.ZeroBar();
        BossHealthBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(1050, 1000, 0);
        Sequence moveTopPanels = DOTween.Sequence();
        // Insert at 0 runs the time panel drop alongside the health bar. The fuel bar starts 0.3 s
        // later, so everything settles by 1.3 s.
        moveTopPanels
            .Append(HealthBarRef.GetComponent<RectTransform>().DOAnchorPosX(750, 1).SetEase(Ease.OutCirc))
            .Insert(0, GameTimeRef.GetComponent<RectTransform>().DOAnchorPosY(-210, 1).SetEase(Ease.OutCirc))
            .Insert(0.3f, FuelBarRef.GetComponent<RectTransform>().DOAnchorPosX(750, 1).SetEase(Ease.OutCirc));
    }

    public void Closed()
    {
        NextScreenFXRef.transform.DOLocalMoveX(0, 1).SetEase(Ease.OutExpo);
    }
    public void TunnelEnter()
    {
        YesTrialRef.SetActive(false);
        NoTrialRef.SetActive(false);
        TrialNoticeRef.SetActive(false);
        // All three layers widen to X scale 50. Grey takes 0.5 s and black 0.8 s with InQuint, so
        // they start slowly. White takes 1 s with OutExpo, so it grows fastest at the start.
        NextScreenBlackFXRef.GetComponent<RectTransform>().DOScaleX(50, 0.8f).SetEase(Ease.InQuint);
        NextScreenGreyFXRef.GetComponent<RectTransform>().DOScaleX(50, 0.5f).SetEase(Ease.InQuint);
        NextScreenWhiteFXRef.GetComponent<RectTransform>().DOScaleX(50, 1).SetEase(Ease.OutExpo);
    }
    public void GameOver()
    {
        // The shared tag lets KillAll stop this together with the boss and pause coroutines.
        Timing.RunCoroutine(GameOverFX().CancelWith(gameObject), "PreFXCoroutines");
    }

    public void ShowButtons()
    {
        MasterAudio.PlaySound("Back");
        YesTrialRef.SetActive(false);
        NoTrialRef.SetActive(false);
        TrialNoticeRef.SetActive(false);
        RestartButtonRef.SetActive(true);
        MainMenuButtonRef.SetActive(true);
        SetupButtonRef.SetActive(true);
        // "f0" rounds GameTime to a whole number, so 123.6 becomes "124m". Centered anchors and
        // pivot then place the text 450 units above the canvas center.
        GameTimeRef.GetComponent<Text>().fontSize = 30;
        GameTimeRef.GetComponent<Text>().text = PlatformSpawnerRef.GetComponent<PlatformSpawner>().GameTime.ToString("f0") + "m";
        GameTimeRef.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        GameTimeRef.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        GameTimeRef.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        GameTimeRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 450, 600);
        GameTimeRef.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 100);
        GameTimeRef.SetActive(true);

    }
    public void BossHealthEnter()
    {
        Timing.RunCoroutine(BossHealthEnterCo().CancelWith(gameObject), "PreFXCoroutines");
    }
    IEnumerator<float> BossHealthEnterCo()
    {
        // The boss bar jumps into place at once, and the other panels start moving after 1 s.
        BossHealthBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(1050, -320, 0);
        yield return Timing.WaitForSeconds(1f);
        moveBars = DOTween.Sequence();
        // Each Append starts after the one before it: fuel runs 0–0.5 s, health 0.5–1 s and the
        // time scale 1–1.5 s. The Insert at 1 s moves the time panel up in parallel with its
        // scaling.
        moveBars
            .Append(FuelBarRef.GetComponent<RectTransform>().DOAnchorPosY(-570, 0.5f).SetEase(Ease.OutQuart))
            .Append(HealthBarRef.GetComponent<RectTransform>().DOAnchorPosY(-460, 0.5f).SetEase(Ease.OutQuart))
            .Append(GameTimeRef.GetComponent<RectTransform>().DOScale(new Vector3(6.5f, 6.5f, 1f), 0.5f).SetEase(Ease.OutQuart))
            .Insert(1f, GameTimeRef.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.5f).SetEase(Ease.OutQuart));
        yield return 0;
    }

    public void BossHealthExit()
    {
        Timing.RunCoroutine(BossHealthExitCo().CancelWith(gameObject), "PreFXCoroutines");
    }

    IEnumerator<float> BossHealthExitCo()
    {
        Sequence moveBars = DOTween.Sequence();
        // This mirrors the entry at 0.3 s steps: health runs 0–0.3 s, fuel 0.3–0.6 s, and the time
        // scale and its Y move run 0.6–0.9 s. The appended callback then parks the boss bar at y
        // 1000.
        moveBars
            .Append(HealthBarRef.GetComponent<RectTransform>().DOAnchorPosY(-350, 0.3f).SetEase(Ease.OutCirc))
            .Append(FuelBarRef.GetComponent<RectTransform>().DOAnchorPosY(-460, 0.3f).SetEase(Ease.OutCirc))
            .Append(GameTimeRef.GetComponent<RectTransform>().DOScale(new Vector3(8f, 8f, 1f), 0.3f).SetEase(Ease.OutCirc))
            .Insert(0.6f, GameTimeRef.GetComponent<RectTransform>().DOAnchorPosY(-210, 0.3f).SetEase(Ease.OutCirc))
            .AppendCallback(() =>
            {
                BossHealthBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(1050, 1000, 0);
            });
        // IsFightingBoss is cleared 3 s after the exit starts, well after the 0.9 s sequence ends.
        yield return Timing.WaitForSeconds(3f);
        camScript.IsFightingBoss = false;
        Debug.Log("exit2");
        yield return 0;
    }

    IEnumerator<float> GameOverFX()
    {
        GameObject.Find("GameManager").GetComponent<GameData>().ShowBannerAds();
        GameObject.Find("GameManager").GetComponent<GameData>().ShowInAds();
        moveBars.Kill();
        HealthBarRef.SetActive(false);
        FuelBarRef.SetActive(false);
        BossHealthBar.SetActive(false);
        GameTimeRef.SetActive(false);
        BaseBottom.SetActive(false);
        WarpBarRef.SetActive(false);
        SpecialBarLeftRef.SetActive(false);
        SpecialBarMidRef.SetActive(false);
        SpecialBarRightRef.SetActive(false);
        PauseButtonRef.GetComponent<Button>().enabled = false;
        PauseButtonRef.GetComponent<Image>().enabled = false;
        if (Random.Range(1, 2) == 255 && !gameDataRef.purchased)
        {
            YesTrialRef.SetActive(true);
            NoTrialRef.SetActive(true);
            TrialNoticeRef.SetActive(true);
        }
        else
        {
            ShowButtons();
        }

        // This object's sprite becomes the overlay. It is scaled 50 times, placed 20 units left of
        // and below the camera, made transparent, then faded to opaque red over 2 s.
        Vector3 toPos = new Vector3(cameraRef.transform.position.x - 20f, cameraRef.transform.position.y - 20f, transform.position.z);
        transform.localScale = new Vector3(50, 50, 50);
        transform.GetComponent<SpriteRenderer>().color = new Vector4(0, 0, 0, 0);
        transform.position = toPos;
        transform.GetComponent<SpriteRenderer>().DOColor(new Vector4(1, 0, 0, 1), 2);
        yield return Timing.WaitForSeconds(0.5f);
        // After 0.5 s the overlay is parented to the camera, so it stays in view if the camera
        // moves.
        transform.SetParent(cameraRef.transform);

        // The object named "Platform Spawner" must exist for this lookup.
        GameObject.Find("Platform Spawner").Recycle();
        yield return 0;
    }

    public void Pause()
    {
        Timing.RunCoroutine(PauseFX().CancelWith(gameObject), "PreFXCoroutines");
    }
    IEnumerator<float> PauseFX()
    {
        MasterAudio.PlaySound("Back");
        GameObject.Find("GameManager").GetComponent<GameData>().ShowBannerAds();
        cameraRef = GameObject.Find("Main Camera");
        // This uses the same overlay placement as game over, but 15 units below the camera and a
        // fixed half-transparent black.
        Vector3 toPos = new Vector3(cameraRef.transform.position.x - 20f, cameraRef.transform.position.y - 15f, transform.position.z);
        transform.localScale = new Vector3(50, 50, 50);
        transform.GetComponent<SpriteRenderer>().color = new Vector4(0, 0, 0, 0.5f);
        transform.position = toPos;
        // A time scale of 0 freezes physics and scaled-time waits until something sets it above
        // zero again.
        Time.timeScale = 0;
        yield return 0;
    }
    public void KillAll()
    {
        Timing.KillCoroutines("PreFXCoroutines");
    }
    public void ShowRewardedAd()
    {
        // The video plays only if it is ready, but the trial prompt is hidden either way.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        MasterAudio.PlaySound("Back");
        YesTrialRef.SetActive(false);
        NoTrialRef.SetActive(false);
        TrialNoticeRef.SetActive(false);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video grants the trial and opens setup through PauseButton. Skipped
            // and failed results only log.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                GameObject.Find("GameManager").GetComponent<GameData>().trial = true;
                PauseButtonRef.GetComponent<PauseButton>().OnSetupButton();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

}
