using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // ---- shared ------------------------------------------------------------------------------

    /// <summary>A UI object (RectTransform) with a blank Image, at an anchored position.</summary>
    static GameObject Panel(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject g = UI(name, parent);
        g.AddComponent<Image>();
        return Place(g, x, y);
    }

    static GameObject Place(GameObject g, float x, float y)
    {
        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        return g;
    }

    static GameObject Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick, float x, float y) =>
        Place(Button(name, parent, onClick).gameObject, x, y);

    // ---- Start Screen -----------------------------------------------------------------------

    /// <summary>One row text of the score table: UIFX spawns 41 of them under "ScoreText".</summary>
    static GameObject scoreRowPrefab;

    /// <summary>
    /// The title menu: "Start UI" (UIFX and PauseButton's start-screen handlers) holds the title,
    /// the Start button (a Text under the Button), the menu buttons and the four panels (scores,
    /// spanner, rate me, credits), each parked at the place its closing tween sends it; and
    /// "dreamloPrefab", the score server; "Purchaser", which Restore Yes asks to restore. Panel texts
    /// are plain placeholders.
    /// </summary>
    static void StartScreen()
    {
        if (scoreRowPrefab == null)
            scoreRowPrefab = Engine.Prefab(() => { GameObject g = UI("Score Row", null); g.AddComponent<Text>(); return g; });

        Make("dreamloPrefab").AddComponent<dreamloLeaderBoard>();
        Purchaser purchaser = Make("Purchaser").AddComponent<Purchaser>();

        GameObject root = UI("Start UI", null);
        Transform ui = root.transform;
        UIFX fx = root.AddComponent<UIFX>();
        PauseButton menu = root.AddComponent<PauseButton>();
        fx.scoreText = scoreRowPrefab;

        // Title: the logo fades in, the four title plates slide in from the sides.
        fx.TitleRef = Panel("Title", ui);
        fx.TitleRef.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        fx.TitleScreenRef1 = Panel("Title Screen 1", ui);
        fx.TitleScreenRef2 = Panel("Title Screen 2", ui);
        fx.TitleScreenRef3 = Panel("Title Screen 3", ui);
        fx.TitleScreenRef4 = Panel("Title Screen 4", ui);
        for (int i = 0; i < 4; i++)
            ui.Find("Title Screen " + (i + 1)).localPosition = new Vector3(i % 2 == 0 ? -5 : 5, 0, 0);

        // Main menu: the Start text flashes inside its button; the others rise in from y -150.
        GameObject start = Button("Start", ui, menu.OnStartButton, 0, 0);
        fx.StartButtonRef = Label("Start Text", start.transform, "Start").gameObject;
        fx.ListOfScoreButtonRef = Button("Score", ui, menu.OnScoreButton, -300, -150);
        fx.RateMeButtonRef = Button("Rate Me", ui, menu.OnRateMeButton, 0, -150);
        fx.SettingButtonRef = Button("Spanner", ui, menu.OnSpannerButton, 300, -150);
        fx.PolicyButtonRef = Button("Policy", ui, menu.OnPolicyButton, -150, -150);
        fx.CreditsButtonRef = Button("Credits", ui, menu.OnCreditsButton, 150, -150);

        // Scores: the row group, Back, Local and Global.
        fx.ScoreTextRef = Place(UI("ScoreText", ui), 0, -120);
        fx.BackButtonRef = menu.BackButtonRef = Button("Back", ui, menu.OnBackButton, 0, -340);
        fx.LocalButtonRef = menu.LocalScoreButtonRef = Button("Local", ui, menu.OnLocalButton, -150, -250);
        fx.GlobalButtonRef = menu.GlobalScoreButtonRef = Button("Global", ui, menu.OnGlobalButton, 150, -250);

        // Spanner: Reset and Restore, each with a Yes/No question shown in its place.
        fx.spannerText = Place(Label("Spanner Text", ui, "Settings").gameObject, 0, -950);
        fx.ResetButtonRef = Button("Reset", ui, menu.OnResetButton, 0, -1030);
        fx.RestoreButtonRef = Button("Restore", ui, menu.OnRestoreButton, 0, -1150);
        fx.BackButton2Ref = Button("Spanner Back", ui, menu.OnBackButton2, 0, -420);
        fx.ResetTextRef = Label("Reset Text", ui, "Reset?").gameObject;
        fx.ResetYesRef = Button("Reset Yes", ui, menu.OnResetYesButton).gameObject;
        fx.ResetNoRef = Button("Reset No", ui, menu.OnResetNoButton).gameObject;
        fx.RestoreTextRef = Label("Restore Text", ui, "Restore?").gameObject;
        Button restoreYes = Button("Restore Yes", ui, purchaser.RestorePurchases);
        restoreYes.onClick.AddListener(menu.OnRestoreYesButton);
        fx.RestoreYesRef = restoreYes.gameObject;
        fx.RestoreNoRef = Button("Restore No", ui, menu.OnRestoreNoButton).gameObject;
        foreach (GameObject g in new[] { fx.ResetTextRef, fx.ResetYesRef, fx.ResetNoRef, fx.RestoreTextRef, fx.RestoreYesRef, fx.RestoreNoRef })
            g.SetActive(false);

        // Rate me: the question, OK (the store page) and Back.
        fx.RateMeTextRef = Place(Label("Rate Me Text", ui, "Rate me?").gameObject, 0, -1500);
        fx.RateMeYesRef = Button("Rate Me OK", ui, menu.OnRateOKButton, 0, -1030);
        fx.BackButton4Ref = Button("Rate Me Back", ui, menu.OnBackButton4, 0, -420);

        // Credits: four art plates and Back.
        fx.LogoRef = Panel("Logo", ui, 0, -1200);
        fx.DesignedRef = Panel("Designed", ui, 0, -1320);
        fx.MusicRef = Panel("Music", ui, 0, -1470);
        fx.VersionRef = Panel("Version", ui, 0, -400);
        fx.BackButton3Ref = Button("Credits Back", ui, menu.OnBackButton3, 0, -500);

        // The wipe that slides in when Start is pressed.
        fx.NextScreenFXRef = Panel("Next Screen FX", ui);
        fx.NextScreenFXRef.transform.localPosition = new Vector3(-20, 0, 0);
    }

    // ---- Setup State ------------------------------------------------------------------------

    static readonly string[] SkillStats = { "Attack", "Health", "Fuel", "Jump", "SP" };
    const int PipsPerStat = 5;

    /// <summary>
    /// The workshop: "Camera", "Setup UI" (SetupUIFX, SkillPoint) holding the layout at the places
    /// OnBackToConfigurationFX returns it to, the skill rows (pips tagged "EmptySkillPoint", their +/-
    /// controls), the how-to display (HowToScreen, "Swipe Arrow") and the purchase panel;
    /// SetupScreenButtons and Purchaser, which the buttons call.
    /// </summary>
    static void SetupState()
    {
        Make("Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0, -0.5f, -10);
        SetupScreenButtons buttons = Make("Setup Buttons").AddComponent<SetupScreenButtons>();
        Purchaser purchaser = Make("Purchaser").AddComponent<Purchaser>();

        GameObject root = UI("Setup UI", null);
        Transform ui = root.transform;
        SetupUIFX fx = root.AddComponent<SetupUIFX>();
        SkillPoint skills = root.AddComponent<SkillPoint>();

        // Configuration screen.
        fx.TypeRef = Panel("Type", ui, 0, 100);
        fx.TypeTextRef = Label("Type Text", fx.TypeRef.transform, "Type").gameObject;
        fx.WorkshopTextRef = Place(Label("Workshop Text", ui, "WORKSHOP").gameObject, 1000, -180);
        fx.BackButtonRef = buttons.BackToMenuButtonRef = Button("Back To Menu", ui, buttons.OnBackToMenuButton, -300, -135);
        fx.ReadyButtonRef = Button("Ready", ui, buttons.OnStartButton, 300, 10);
        fx.ReadyButtonTextRef = Label("Ready Text", fx.ReadyButtonRef.transform, "Ready").gameObject;
        fx.ReadyButtonTextRef.AddComponent<ReadyFX>();
        fx.WhiteStripRef = Panel("White Strip", fx.ReadyButtonRef.transform);
        fx.WhiteStripRef.AddComponent<ReadyFX>();
        fx.HowToButton = Button("How To", ui, buttons.OnHowToButton, 0, -135);
        fx.UpgradeButton = Button("Upgrade", ui, buttons.OnUpgradeButton, 150, -130);
        fx.ShinnyRef = Panel("Upgrade Shine", fx.UpgradeButton.transform);

        // Skill points: per stat its points, its level and a row of pips, and the +/- controls
        // (no handler in the scripts: they do nothing but leave on Ready).
        fx.AttGroup = Place(UI("Skill Points", ui), 0, 350);
        Transform group = fx.AttGroup.transform;
        var controls = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < SkillStats.Length; i++)
        {
            string stat = SkillStats[i];
            skills.PointTexts[i] = Label(stat + " Points", group);
            skills.LevelTexts[i] = Label(stat + " Level", group);
            skills.PointRows[i] = UI(stat + " Row", group).transform;
            for (int p = 1; p <= PipsPerStat; p++)
                Panel(stat + " Pip " + p, skills.PointRows[i]).tag = "EmptySkillPoint";
            foreach (string sign in new[] { " +", " -" })
            {
                GameObject control = Panel(stat + sign, group);
                control.AddComponent<Button>();
                controls.Add(control);
            }
        }
        skills.UnusedPointText = Label("Unused Points", group);
        skills.SkillButtons = controls.ToArray();

        // How to play: the camera rises to it; the display pages through the moves.
        fx.PlayerControlTextRef = Place(Label("Player Control Text", ui, "PLAYER CONTROL").gameObject, 0, 670);
        fx.BacktoConfigButtonRef = Button("Back To Config", ui, buttons.OnBackToConfiguration, 0, 1900);
        fx.HowToLeftButtonRef = Button("How To Left", ui, buttons.OnHowToLeft, -300, 700);
        fx.HowToRightButtonRef = Button("How To Right", ui, buttons.OnHowToRight, 300, 700);
        fx.DemoDisplayRef = buttons.DemoDisplayRef = Panel("Demo Display", ui, 0, 350);
        HowToScreen howTo = fx.DemoDisplayRef.AddComponent<HowToScreen>();
        fx.DemoTitleRef = howTo.DemoTitleRef = Place(Label("Demo Title", ui).gameObject, 0, 1090);
        fx.InstructionRef = howTo.InstructionTextRef = Place(Label("Instruction", ui).gameObject, 0, 620);
        Transform display = fx.DemoDisplayRef.transform;
        howTo.ThumbRef = Panel("Thumb", display);
        howTo.ThrustCost = Panel("Thrust Cost", display);
        howTo.DashCost = Panel("Dash Cost", display);
        UI("Swipe Arrow", display).AddComponent<SpriteRenderer>();

        // Premium upgrade: the offer slides in from x 1000; Purchase asks the store.
        fx.UpgradeInstruction = Panel("Upgrade Instruction", ui, 1000, 0);
        fx.PurchaseButton = Button("Purchase", ui, purchaser.BuyNonConsumable, 1000, -150);
        fx.Shinny2Ref = Panel("Purchase Shine", fx.PurchaseButton.transform);
        fx.BackFromPurchaseButton = Button("Back From Purchase", ui, buttons.OnBackFromPurchase, 1000, -300);

        // The cover that slides off on entry and back on Ready, and the Ready flash.
        fx.NextScreenFXRef = Panel("Next Screen FX", ui);
        fx.FlashScreenFXRef = Panel("Flash Screen FX", ui);
        fx.FlashScreenFXRef.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
}
