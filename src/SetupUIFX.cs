/*
 * Animates a game's setup screen with DOTween tweens and MEC coroutines. Start plays the setup
 * music loop, shows banner ads, slides the NextScreenFXRef cover panel away and starts looping
 * pulse, scroll and shine sequences. The public On...FX methods move groups of RectTransforms
 * between a main layout, a how-to layout and an upgrade/purchase panel, and the matching back
 * methods return them to the main positions. ActivateNextScreenFX kills the loops, flashes the
 * screen, disables the buttons and slides the cover panel back in. GameData.purchased decides in
 * every layout whether the upgrade button is shown or moved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MovementEffects;
using DarkTonic.MasterAudio;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SetupUIFX : MonoBehaviour
{
    /// <summary>
    /// Scene objects set in the Inspector; the coroutines below drive them by RectTransform
    /// anchored positions.
    /// </summary>
    public GameObject TypeRef, TypeTextRef, ReadyButtonTextRef, WorkshopTextRef;
    public GameObject PlayerControlTextRef, BackButtonRef, ReadyButtonRef;
    public GameObject WhiteStripRef, UpgradeButton, HowToButton, AttGroup;
    public GameObject ShinnyRef;
    public GameObject Shinny2Ref;
    public GameObject BacktoConfigButtonRef;
    public GameObject HowToLeftButtonRef;
    public GameObject HowToRightButtonRef;
    public GameObject DemoDisplayRef;
    public GameObject DemoTitleRef;
    public GameObject InstructionRef;
    public GameObject UpgradeText;
    public GameObject UpgradeInstruction;
    public GameObject PurchaseButton;
    public GameObject BackFromPurchaseButton;

    /// <summary>
    /// Handles to looping sequences, kept so ReadyFlashFX can kill them before the transition.
    /// </summary>
    private Sequence typeButtonSequence, readyButtonSequence;
    private Sequence backgroundFXSequence;
    private Sequence workshopTextFXSequence;
    /// <summary>
    /// Set by both UpgradeButtonFX and PurchaseButtonFX; after Start it holds the PurchaseButtonFX
    /// sequence, because that one is created last.
    /// </summary>
    private Sequence shinngFXSeq;
    private Sequence playerControlTextFXSequence;
    /// <summary>
    /// White with alpha 0; ReadyButtonFX fades the type text to this and back.
    /// </summary>
    private Color transparentWhite;
    public GameObject NextScreenFXRef;
    public GameObject FlashScreenFXRef;
    public GameObject SetupScreenRef;

    /// <summary>
    /// Read by BackColor, which expects these three lists to line up by index.
    /// </summary>
    private List<GameObject> testCubeList;
    private List<Color> colorList;
    private List<SpriteRenderer> spriteRendererList;
    private GameObject[] testCubeArray;
    public GameObject TestCube;
    private bool cycle = true;

    /// <summary>
    /// Found in Start; every layout coroutine reads its purchased flag, so Start must run before
    /// any On...FX method.
    /// </summary>
    private GameData gameDataRef;
    public GameObject FXBlock;
    // Use this for initialization
    void Start()
    {

        MasterAudio.PlaySound("Plasma Dash Setup loop");

        // GameObject.Find returns null when no object named GameManager exists, and the next line
        // would then throw.
        gameDataRef = GameObject.Find("GameManager").GetComponent<GameData>();
        //Apply BANNER ADver
        gameDataRef.ShowBannerAds();

        ReadyButtonFX();

        // The cover panel starts at x 50 and slides to x -1200 over 1 s, uncovering the screen;
        // ReadyFlashFX later runs the reverse move.
        NextScreenFXRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(50, -200, 0);
        NextScreenFXRef.GetComponent<RectTransform>().DOAnchorPosX(-1200, 1f).SetEase(Ease.OutExpo);

        // Placed at x 1000 so that WorkshopTextFX scrolls it from there. Each restart of the loop
        // rewinds it to this start point.
        WorkshopTextRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(1000, -180, 0);
        WorkshopTextFX();

        // The upgrade button and its shine loop exist only while the upgrade is not purchased.
        if(!gameDataRef.purchased)
        {
            UpgradeButton.SetActive(true);
            UpgradeButtonFX();
        }
        else
        {
            UpgradeButton.SetActive(false);
        }

        PurchaseButtonFX();

    }

    void UpgradeButtonFX()
    {
        // One loop lasts 2 s. The shine moves to local x -140 over 1 s, its x scale shrinks to 0
        // from 0.3 s to 0.5 s, and a 1 s pause follows before the loop restarts.
        shinngFXSeq = DOTween.Sequence().SetLoops(-1);
        shinngFXSeq.Append(ShinnyRef.GetComponent<RectTransform>().DOLocalMoveX(-140, 1f).SetEase(Ease.OutExpo))
            .Insert(0.3f, ShinnyRef.GetComponent<RectTransform>().DOScaleX(0, 0.2f).SetEase(Ease.Linear))
            .AppendInterval(1f);
    }

    void PurchaseButtonFX()
    {
        // Uses the same timing as UpgradeButtonFX, applied to the purchase button's shine.
        shinngFXSeq = DOTween.Sequence().SetLoops(-1);
        shinngFXSeq.Append(Shinny2Ref.GetComponent<RectTransform>().DOLocalMoveX(-140, 1f).SetEase(Ease.OutExpo))
            .Insert(0.3f, Shinny2Ref.GetComponent<RectTransform>().DOScaleX(0, 0.2f).SetEase(Ease.Linear))
            .AppendInterval(1f);
    }

    public void ActivateNextScreenFX()
    {
        // Each public trigger runs its coroutine tied to this GameObject with CancelWith, so the
        // coroutine stops along with it.
        Timing.RunCoroutine(ReadyFlashFX().CancelWith(gameObject));
    }

    public void ActivatePreviousScreenFX()
    {
        Timing.RunCoroutine(PreviousScreenFX().CancelWith(gameObject));
    }

    public void OnHowToButtonFX()
    {
        Timing.RunCoroutine(OnHowToButtonFXCo().CancelWith(gameObject));
    }

    IEnumerator<float> OnHowToButtonFXCo()
    {
        // Moves the main layout far down, out of view, and brings the how-to elements to their
        // on-screen Y positions. All moves take 0.5 s with OutExpo.
        TypeRef.GetComponent<RectTransform>().DOAnchorPosY(-1800, 0.5f).SetEase(Ease.OutExpo);
        WorkshopTextRef.GetComponent<RectTransform>().DOAnchorPosY(-2090, 0.5f).SetEase(Ease.OutExpo);
        BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1890, 0.5f).SetEase(Ease.OutExpo);
        ReadyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1900, 0.5f).SetEase(Ease.OutExpo);
        // A purchased game keeps the upgrade button inactive, so it is left where it is.
        if(!gameDataRef.purchased)
        {
            UpgradeButton.GetComponent<RectTransform>().DOAnchorPosY(-1880, 0.5f).SetEase(Ease.OutExpo);
        }
        HowToButton.GetComponent<RectTransform>().DOAnchorPosY(-1880, 0.5f).SetEase(Ease.OutExpo);
        AttGroup.GetComponent<RectTransform>().DOAnchorPosY(-1550, 0.5f).SetEase(Ease.OutExpo);
        PlayerControlTextRef.GetComponent<RectTransform>().DOAnchorPosY(-180, 0.5f).SetEase(Ease.OutExpo);
        BacktoConfigButtonRef.GetComponent<RectTransform>().DOAnchorPosY(170, 0.5f).SetEase(Ease.OutExpo);
        HowToLeftButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-800, 0.5f).SetEase(Ease.OutExpo);
        HowToRightButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-800, 0.5f).SetEase(Ease.OutExpo);
        DemoDisplayRef.GetComponent<RectTransform>().DOAnchorPosY(-650, 0.5f).SetEase(Ease.OutExpo);
        DemoTitleRef.GetComponent<RectTransform>().DOAnchorPosY(-410, 0.5f).SetEase(Ease.OutExpo);
        InstructionRef.GetComponent<RectTransform>().DOAnchorPosY(-870, 0.5f).SetEase(Ease.OutExpo);
        // The tweens run by themselves once started; the coroutine ends after this one yield.
        yield return 0;
    }

    public void OnUpgradeButtonFX()
    {
        Timing.RunCoroutine(OnUpgradeButtonFXCo().CancelWith(gameObject));
    }

    IEnumerator<float> OnUpgradeButtonFXCo()
    {
        TypeRef.GetComponent<RectTransform>().DOAnchorPosY(-1800, 0.5f).SetEase(Ease.OutExpo);
        // Unlike the how-to path, the heading stays on screen here and only its text changes.
        WorkshopTextRef.GetComponent<Text>().text = "PREMIUM UPGRADE";
        BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1890, 0.5f).SetEase(Ease.OutExpo);
        ReadyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-1900, 0.5f).SetEase(Ease.OutExpo);
        // This move is not gated on purchased, unlike the other layout coroutines.
        UpgradeButton.GetComponent<RectTransform>().DOAnchorPosY(-1880, 0.5f).SetEase(Ease.OutExpo);
        HowToButton.GetComponent<RectTransform>().DOAnchorPosY(-1880, 0.5f).SetEase(Ease.OutExpo);
        AttGroup.GetComponent<RectTransform>().DOAnchorPosY(-1550, 0.5f).SetEase(Ease.OutExpo);

        // The purchase panel slides in on X from x 1000, where OnBackFromPurchaseButtonFXCo parks
        // it.
        UpgradeInstruction.GetComponent<RectTransform>().DOAnchorPosX(0, 0.5f).SetEase(Ease.OutExpo);
        PurchaseButton.GetComponent<RectTransform>().DOAnchorPosX(-35, 0.5f).SetEase(Ease.OutExpo);
        BackFromPurchaseButton.GetComponent<RectTransform>().DOAnchorPosX(70, 0.5f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    public void OnBackFromPurchaseButtonFX()
    {
        Timing.RunCoroutine(OnBackFromPurchaseButtonFXCo().CancelWith(gameObject));
    }


    IEnumerator<float> OnBackFromPurchaseButtonFXCo()
    {
        UpgradeInstruction.GetComponent<RectTransform>().DOAnchorPosX(1000, 0.5f).SetEase(Ease.OutExpo);
        PurchaseButton.GetComponent<RectTransform>().DOAnchorPosX(1000, 0.5f).SetEase(Ease.OutExpo);
        BackFromPurchaseButton.GetComponent<RectTransform>().DOAnchorPosX(1000, 0.5f).SetEase(Ease.OutExpo);

        // These main-layout Y values (Type 100, Back -135, Ready 10, Upgrade -130, HowTo -135, Att
        // 350) match the ones in OnBackToConfigurationFXCo.
        TypeRef.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f).SetEase(Ease.OutExpo);
        WorkshopTextRef.GetComponent<Text>().text = "WORKSHOP";
        BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-135, 0.5f).SetEase(Ease.OutExpo);
        ReadyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(10, 0.5f).SetEase(Ease.OutExpo);
        if(!gameDataRef.purchased)
        {
            UpgradeButton.GetComponent<RectTransform>().DOAnchorPosY(-130, 0.5f).SetEase(Ease.OutExpo);
        }
        HowToButton.GetComponent<RectTransform>().DOAnchorPosY(-135, 0.5f).SetEase(Ease.OutExpo);
        AttGroup.GetComponent<RectTransform>().DOAnchorPosY(350, 0.5f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    public void OnBackToConfigurationFX()
    {
        Timing.RunCoroutine(OnBackToConfigurationFXCo().CancelWith(gameObject));
    }

    IEnumerator<float> OnBackToConfigurationFXCo()
    {
        // Sends the how-to elements back up out of view, then restores the main layout, including
        // the heading at y -180 as set in Start.
        PlayerControlTextRef.GetComponent<RectTransform>().DOAnchorPosY(670, 0.5f).SetEase(Ease.OutExpo);
        BacktoConfigButtonRef.GetComponent<RectTransform>().DOAnchorPosY(1900, 0.5f).SetEase(Ease.OutExpo);
        HowToLeftButtonRef.GetComponent<RectTransform>().DOAnchorPosY(700, 0.5f).SetEase(Ease.OutExpo);
        HowToRightButtonRef.GetComponent<RectTransform>().DOAnchorPosY(700, 0.5f).SetEase(Ease.OutExpo);
        DemoDisplayRef.GetComponent<RectTransform>().DOAnchorPosY(350, 0.5f).SetEase(Ease.OutExpo);
        DemoTitleRef.GetComponent<RectTransform>().DOAnchorPosY(1090, 0.5f).SetEase(Ease.OutExpo);
        InstructionRef.GetComponent<RectTransform>().DOAnchorPosY(620, 0.5f).SetEase(Ease.OutExpo);

        TypeRef.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f).SetEase(Ease.OutExpo);
        WorkshopTextRef.GetComponent<RectTransform>().DOAnchorPosY(-180, 0.5f).SetEase(Ease.OutExpo);
        BackButtonRef.GetComponent<RectTransform>().DOAnchorPosY(-135, 0.5f).SetEase(Ease.OutExpo);
        ReadyButtonRef.GetComponent<RectTransform>().DOAnchorPosY(10, 0.5f).SetEase(Ease.OutExpo);
        if(!gameDataRef.purchased)
        {
            UpgradeButton.GetComponent<RectTransform>().DOAnchorPosY(-130, 0.5f).SetEase(Ease.OutExpo);
        }
        HowToButton.GetComponent<RectTransform>().DOAnchorPosY(-135, 0.5f).SetEase(Ease.OutExpo);
        AttGroup.GetComponent<RectTransform>().DOAnchorPosY(350, 0.5f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    IEnumerator<float> PreviousScreenFX()
    {

        // Moves the panel by transform local x instead of by the anchored position that Start and
        // ReadyFlashFX use.
        NextScreenFXRef.transform.DOLocalMoveX(-2f, 1f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    /// <summary>
    /// Uses a Unity IEnumerator rather than an MEC one. Each pass picks one random RGB offset in
    /// the range -0.2 to 0.2 and pulses every sprite by it. For example, a base of (0.5, 0.5, 0.5,
    /// 1) with offset (0.1, -0.2, 0.05, 0) goes to (0.6, 0.3, 0.55, 1) over 0.5 s and back over 0.5
    /// s. The alpha offset is 0, so alpha never changes.
    /// </summary>
    IEnumerator BackColor()
    {
        while (true)
        {
            var time = 0.5f;
            var randomColor = new Vector4(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f),
                        Random.Range(-0.2f, 0.2f), 0);
            for (int i = 0; i < testCubeList.Count; i++)
            {

                backgroundFXSequence = DOTween.Sequence().SetEase(Ease.Linear);
                backgroundFXSequence.Append(spriteRendererList[i].DOColor(new Vector4(colorList[i].r, colorList[i].g, colorList[i].b, colorList[i].a) + randomColor, time).SetEase(Ease.Linear))
                .Append(spriteRendererList[i].DOColor(colorList[i], time).SetEase(Ease.Linear));
                // Yields once per sprite, so the pulses start one frame apart.
                yield return 0;
            }
            yield return 0;
        }
    }


    IEnumerator<float> ReadyFlashFX()
    {
        // Kill leaves the rotating objects at whatever angle they had reached, so their rotations
        // are zeroed after the short wait.
        ReadyButtonTextRef.GetComponent<ReadyFX>().rotateSequence.Kill();
        WhiteStripRef.GetComponent<ReadyFX>().rotateSequence.Kill();
        typeButtonSequence.Kill();
        shinngFXSeq.Kill();

        yield return Timing.WaitForSeconds(0.01f);

        ReadyButtonTextRef.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        WhiteStripRef.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        FlashScreenFXRef.transform.localPosition = new Vector3(0f, 0f, -15f);
        // The flash starts as opaque white and fades its alpha to 0 over 1 s.
        FlashScreenFXRef.GetComponent<Image>().color = new Vector4(1f, 1f, 1f, 1f);
        FlashScreenFXRef.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0f), 1f).SetEase(Ease.OutExpo);


        // FindGameObjectsWithTag returns only active objects, so a later call does not see the
        // ones hidden here.
        GameObject[] EmptySkillPointRefArray = GameObject.FindGameObjectsWithTag("EmptySkillPoint");
        for (int a = 0; a < EmptySkillPointRefArray.Length; a++)
        {
            EmptySkillPointRefArray[a].SetActive(false);
        }
        // Turning off the Button component blocks clicks while its Image fades out over 0.3 s.
        BackButtonRef.GetComponent<Button>().enabled = false;
        BackButtonRef.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0), 0.3f).SetEase(Ease.OutExpo);
        if(!gameDataRef.purchased)
        {
            UpgradeButton.GetComponent<Button>().enabled = false;
            UpgradeButton.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0), 0.3f).SetEase(Ease.OutExpo);
        }
        ShinnyRef.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0), 0.3f).SetEase(Ease.OutExpo);
        HowToButton.GetComponent<Button>().enabled = false;
        HowToButton.GetComponent<Image>().DOColor(new Vector4(1f, 1f, 1f, 0), 0.3f).SetEase(Ease.OutExpo);

        // Requires a SkillPoint component on this same GameObject.
        gameObject.GetComponent<SkillPoint>().RemoveAllButtons();
        WhiteStripRef.transform.parent.gameObject.GetComponent<Button>().interactable = false;
        Text TypeButtonRender = TypeTextRef.GetComponent<Text>();
        TypeButtonRender.color = new Color(1f, 1f, 1f, 255);
        // Runs 21 times at 0.01 s per half-step, so the type text blinks for about 0.42 s before
        // it is set back to plain white.
        for (int i = 0; i <= 20; i++)
        {
            TypeButtonRender.color = new Color(10f, 10f, 10f, 10f);
            yield return Timing.WaitForSeconds(0.01f);
            TypeButtonRender.color = new Color(0f, 0f, 0f, 0f);
            yield return Timing.WaitForSeconds(0.01f);
        }
        TypeButtonRender.color = new Color(1f, 1f, 1f, 1f);

        yield return Timing.WaitForSeconds(0.5f);
        // After a 0.5 s pause, the cover panel turns opaque black and slides from x -1200 to x 50
        // over 0.8 s, the reverse of the move in Start.
        NextScreenFXRef.GetComponent<Image>().color = new Vector4(0f, 0f, 0f, 1f);
        NextScreenFXRef.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1200, -200, 0);
        NextScreenFXRef.GetComponent<RectTransform>().DOAnchorPosX(50, 0.8f).SetEase(Ease.OutExpo);
        yield return 0;
    }

    void ReadyButtonFX()
    {
        transparentWhite = new Vector4(1f, 1f, 1f, 0f);
        // The type text fades to transparent over 1 s and back to white over 1 s, with no end.
        // ReadyFlashFX kills the loop through this handle.
        typeButtonSequence = DOTween.Sequence().SetLoops(-1);
        typeButtonSequence.Append(TypeTextRef.GetComponent<Text>().DOColor(transparentWhite, 1f))
        .Append(TypeTextRef.GetComponent<Text>().DOColor(Color.white, 1f));
    }

    void BackButtonFX()
    {
        // Bobs 0.4 world units above the Y captured when the method is called, 2 s per loop. The
        // sequence is held only in a local variable, so nothing here can kill it later.
        Sequence backButtonSequence = DOTween.Sequence().SetLoops(-1);
        backButtonSequence.Append(BackButtonRef.transform.DOMoveY(BackButtonRef.transform.position.y + 0.4f, 1f)
            .SetEase(Ease.Linear))
        .Append(BackButtonRef.transform.DOMoveY(BackButtonRef.transform.position.y, 1f)
            .SetEase(Ease.Linear));
    }

    void WorkshopTextFX()
    {
        // Two endless linear scrolls: the heading's anchored x goes to -1200 over 3 s, and the
        // player-control text's local x goes to -1500 over 3.5 s.
        workshopTextFXSequence = DOTween.Sequence().SetLoops(-1);
        playerControlTextFXSequence = DOTween.Sequence().SetLoops(-1);

        workshopTextFXSequence.Append(WorkshopTextRef.GetComponent<RectTransform>().DOAnchorPosX(-1200, 3f)
            .SetEase(Ease.Linear));
        playerControlTextFXSequence.Append(PlayerControlTextRef.transform.DOLocalMoveX(
            -1500, 3.5f).SetEase(Ease.Linear));


    }


}
