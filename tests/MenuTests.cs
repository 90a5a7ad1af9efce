/*
 * Drives the menu scenes (splash, Start Screen, Setup State) with host commands such as click,
 * type, key and wait. It then checks scene names, UI text and positions, saved PlayerPrefs and
 * what the game prints to the console. StartScreen and SetupState bring each test from a fresh
 * install to a known scene. Printed captures console output around commands, and SeedAdDraw fixes
 * Random so the rewarded-ad draw goes one chosen way. PlayerPrefs, Console, Random and the test
 * flags on Advertisement and UnityPurchasing are all process-wide, so these tests rely on the
 * assembly-wide switch that turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
    // ---- helpers ----------------------------------------------------------------------------

    static void StartScreen(Action beforeLoad = null)
    {
        // beforeLoad runs after the first launch but before the name is submitted, so prefs seeded
        // there are already saved when the Start Screen loads and reads them.
        Game.FreshInstall();
        beforeLoad?.Invoke();
        // On a fresh install the splash shows the name box. Submitting a name reaches the Start
        // Screen within 0.1 s.
        Game.Do("type NameBox Ada", "click Submit", "wait 0.1");
        Assert.Equal("Start Screen", Application.loadedLevelName);
    }

    /// <summary>On to the Setup State. The Play State it leads to is left empty here, so the hero's
    /// own GameData.Ready() (HeroControl.Awake) cannot stand in for the Setup code's.</summary>
    static void SetupState()
    {
        StartScreen();
        Engine.RegisterScene("Play State", () => { });
        // One second covers the Start effects, which end between 0.5 s and 0.9 s after the click
        // (see the first Start Screen test).
        Game.Do("click Start", "wait 1");
        Assert.Equal("Setup State", Application.loadedLevelName);
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    static string Printed(params string[] commands)
    {
        // Console.SetOut swaps the writer for the whole process. The finally block puts the old
        // writer back even when a command's assertion throws; otherwise later tests would print
        // into this discarded StringWriter.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Game.Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static string Text(string name) => Game.Find<Text>(name).text;
    static string Row(GameObject[] column, int i) => column[i].GetComponent<Text>().text;
    static Vector2 At(string name) => Game.Find<RectTransform>(name).anchoredPosition;
    /// <summary>
    /// GameObject.Find only returns active objects, so false means the object is missing or
    /// inactive.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;
    static GameData Data => Game.Find<GameData>("GameManager");

    /// <summary>Seeds Random so that the next Random.Range(1, 15), the rewarded-ad draw, is or is not 1.</summary>
    static void SeedAdDraw(bool ad)
    {
        // Tries seeds 0 to 999. For each it reseeds and draws Random.Range(1, 15), an integer from
        // 1 to 14, and keeps the first seed where (draw == 1) equals ad. Reseeding with that seed
        // makes the next draw repeat that result, so nothing else may use Random before the click
        // that draws. First throws if no seed in the range fits.
        int seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.InitState(s); return UnityEngine.Random.Range(1, 15) == 1 == ad; });
        UnityEngine.Random.InitState(seed);
    }

    // ---- Start Screen -----------------------------------------------------------------------

    [Fact]
    public void StartPlaysItsEffectsThenLoadsTheSetupState()
    {
        StartScreen();
        // Half a second in, the effects are still running: the Score button is off, the Start text
        // has faded out and the transition effect has moved right of x -20. By 0.9 s the Setup
        // State has loaded.
        Game.Do("click Start", "wait 0.5");

        Assert.Equal("Start Screen", Application.loadedLevelName);
        Assert.False(Game.Find<Button>("Score").enabled);
        Assert.Equal(0f, Game.Find<Text>("Start Text").color.a);
        Assert.True(GameObject.Find("Next Screen FX").transform.localPosition.x > -20f);

        Game.Do("wait 0.4");
        Assert.Equal("Setup State", Application.loadedLevelName);
        Assert.Equal(0, Engine.Errors);
    }

    [Fact]
    public void LocalShowsTheSavedTopTenAndBackClosesThePanel()
    {
        StartScreen(() =>
        {
            // Only slots 1 and 2 are seeded, so rows 3 to 10 must come out blank.
            PlayerPrefs.SetInt("Score1", 250); PlayerPrefs.SetInt("Type1", 3);
            PlayerPrefs.SetInt("Score2", 120); PlayerPrefs.SetInt("Type2", 1);
        });
        var fx = Game.Find<UIFX>("Start UI");
        Game.Do("click Score", "wait 0.6", "click Local");
        // Back stays non-interactable while the panel is still opening. After the 1.1 s wait the
        // rows are filled.
        Assert.False(Game.Find<Button>("Back").interactable);

        Game.Do("wait 1.1");
        // Local rows carry no player name, so the name cell stays empty. The type cell is "Type"
        // and the saved type on a new line.
        Assert.Equal(new[] { "1.", "250", "", "Type\n3" }, new[] { Row(fx.pos, 0), Row(fx.score, 0), Row(fx.playername, 0), Row(fx.type, 0) });
        Assert.Equal(new[] { "2.", "120", "Type\n1" }, new[] { Row(fx.pos, 1), Row(fx.score, 1), Row(fx.type, 1) });
        Assert.All(Enumerable.Range(2, 8), i => Assert.Equal("", Row(fx.pos, i) + Row(fx.score, i) + Row(fx.type, i)));
        // The title is built from the saved player name, here "Ada".
        Assert.Equal("Ada'S Highscore", fx.scoreTitle.GetComponent<Text>().text);
        // ScoreText sits at y 1200 while the panel is open and is back at y -120 after Back, with
        // Start enabled again.
        Assert.Equal(1200f, At("ScoreText").y);

        Game.Do("click Back", "wait 0.6");
        Assert.Equal(-120f, At("ScoreText").y);
        Assert.True(Game.Find<Button>("Start").enabled);
    }

    [Fact]
    public void GlobalShowsTheServerScoresHighToLowAtMostTen()
    {
        StartScreen();
        var server = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
        // Eleven scores, P1 to P11, scoring 10 to 110. Sorted high to low and cut to ten rows, P11
        // heads the list, P2 is last and P1 is dropped.
        for (int i = 1; i <= 11; i++) server.AddScore("P" + i, i * 10, i);
        var fx = Game.Find<UIFX>("Start UI");
        Game.Do("click Score", "wait 0.6", "click Global", "wait 1.3");

        Assert.Equal(new[] { "1.", "P11", "110", "Type\n11" }, new[] { Row(fx.pos, 0), Row(fx.playername, 0), Row(fx.score, 0), Row(fx.type, 0) });
        Assert.Equal(new[] { "10.", "P2", "20" }, new[] { Row(fx.pos, 9), Row(fx.playername, 9), Row(fx.score, 9) });
        Assert.Equal("Global Highscore", fx.scoreTitle.GetComponent<Text>().text);
        // Local becomes interactable again once the global rows are in.
        Assert.True(Game.Find<Button>("Local").interactable);
    }

    [Fact]
    public void GlobalWithNoScoresBlanksTheRowsLocalFilled()
    {
        StartScreen(() => PlayerPrefs.SetInt("Score1", 250));
        var fx = Game.Find<UIFX>("Start UI");
        Game.Do("click Score", "wait 0.6", "click Local", "wait 1.1");
        Assert.Equal("250", Row(fx.score, 0));

        // The server has no scores, so all ten rows must be cleared rather than keep the local 250
        // shown before.
        Game.Do("click Global", "wait 2.1");
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal("", Row(fx.pos, i) + Row(fx.playername, i) + Row(fx.score, i) + Row(fx.type, i)));
        Assert.Equal("Global Highscore", fx.scoreTitle.GetComponent<Text>().text);
    }

    [Fact]
    public void ResetNoClosesAndYesClearsTheNameAndReturnsToALiveSplash()
    {
        StartScreen();
        // Reset shows its Yes button and hides Restore, and No reverses both.
        Game.Do("click Spanner", "wait 0.6", "click Reset");
        Assert.True(Active("Reset Yes"));
        Assert.False(Active("Restore"));

        Game.Do("click Reset No");
        Assert.False(Active("Reset Yes"));
        Assert.True(Active("Restore"));

        Game.Do("click Reset", "click Reset Yes");
        // Yes reloads the splash with the name cleared and FirstTime 0, so the name box is shown
        // again.
        Assert.Equal("Splash Screen", Application.loadedLevelName);
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTime"));
        Assert.True(Active("NameBox"));

        // The reloaded splash is in the SplashScreen state again: a key moves on, as at launch.
        Game.Do("wait 0.1", "key space", "wait 0.1");
        Assert.Equal("Play State", Application.loadedLevelName);
    }

    [Fact]
    public void RestoreNoClosesAndYesAsksTheStoreAndReturnsToALiveSplash()
    {
        StartScreen();
        // Restore's No hides the confirm button and shows Reset again.
        Game.Do("click Spanner", "wait 0.6", "click Restore", "click Restore No");
        Assert.False(Active("Restore Yes"));
        Assert.True(Active("Reset"));

        string printed = Printed("click Restore", "click Restore Yes");
        // The store answers that restoring is not supported here. The pattern lets any text,
        // including newlines, stand between that message and the printed scene name.
        Assert.Matches("RestorePurchases FAIL. Not supported on this platform(.|\\n)*scene: Splash Screen", printed);
        Assert.Equal("Splash Screen", Application.loadedLevelName);
        // Unlike Reset, Restore keeps the saved name and FirstTime 1, and it leaves the game
        // unpurchased.
        Assert.Equal("Ada", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
        Assert.False(Data.purchased);

        Game.Do("wait 0.1", "key space", "wait 0.1");
        Assert.Equal("Play State", Application.loadedLevelName);
    }

    [Fact]
    public void RateMeAndPolicyPrintTheirAddressesAndCreditsOpensAndCloses()
    {
        StartScreen();
        // The Rate Me OK and Policy links show up as printed OpenURL lines, so the test can read
        // them.
        string printed = Printed("click Rate Me", "wait 0.6", "click Rate Me OK", "click Rate Me Back", "wait 0.6", "click Policy");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", printed);
        Assert.Contains("OpenURL: https://policy.example/home", printed);

        Game.Do("click Credits", "wait 0.6");
        // The credits panel slides in to y 70 and disables Start. Credits Back slides it out to y
        // -500 and enables Start again.
        Assert.Equal(70f, At("Credits Back").y);
        Assert.False(Game.Find<Button>("Start").enabled);
        Game.Do("click Credits Back", "wait 0.6");
        Assert.Equal(-500f, At("Credits Back").y);
        Assert.True(Game.Find<Button>("Start").enabled);
    }

    // ---- Setup State ------------------------------------------------------------------------

    [Fact]
    public void SetupShowsThePointsAndHowToShowsTheFirstPage()
    {
        SetupState();
        Game.Do("wait 0.1");
        // A fresh install shows 3 attack points, SP level 1 and no unused points. Jump pip 4 is
        // tagged as an empty skill point while pip 3 is not.
        Assert.Equal("3", Text("Attack Points"));
        Assert.Equal("1", Text("SP Level"));
        Assert.Equal("0", Text("Unused Points"));
        Assert.Equal(new[] { "EmptySkillPoint", "Untagged" }, new[] { GameObject.Find("Jump Pip 4").tag, GameObject.Find("Jump Pip 3").tag });

        Game.Do("click How To", "wait 0.6");
        // How To moves the camera up to y 34 and Back To Config returns it to y -0.5. Both are
        // compared to three decimals because the camera slides there.
        Assert.Equal(34f, GameObject.Find("Camera").transform.localPosition.y, 3);
        Assert.Equal("Plasma Shot", Text("Demo Title"));
        Assert.Equal("Tap", Text("Instruction"));

        Game.Do("click How To Right");
        Assert.Equal("Jump", Text("Demo Title"));
        Game.Do("click Back To Config", "wait 0.6");
        Assert.Equal(-0.5f, GameObject.Find("Camera").transform.localPosition.y, 3);
        Assert.Equal(0, Engine.Errors);
    }

    [Fact]
    public void UpgradeOpensThePurchasePanelPurchaseAsksTheStoreAndBackCloses()
    {
        SetupState();
        Game.Do("click Upgrade", "wait 0.6");
        // Upgrade changes the heading and slides Purchase in to x -35. Back From Purchase puts
        // back WORKSHOP and x 1000.
        Assert.Equal("PREMIUM UPGRADE", Text("Workshop Text"));
        Assert.Equal(-35f, At("Purchase").x);

        string printed = Printed("click Purchase");
        // The store is asked for the unlock product and, with no approval set, reports a declined
        // payment.
        Assert.Contains("Purchasing product asychronously: 'com.overplay.plasmadash.unlockall'", printed);
        Assert.Contains("PurchaseFailureReason: PaymentDeclined", printed);

        Game.Do("click Back From Purchase", "wait 0.6");
        Assert.Equal("WORKSHOP", Text("Workshop Text"));
        Assert.Equal(1000f, At("Purchase").x);
    }

    [Fact]
    public void BackToMenuHidesTheBannerAndLoadsTheStartScreen()
    {
        SetupState();
        // The banner is shown in the Setup State, and leaving for the Start Screen hides it.
        Assert.True(Data.bannerView.Shown);
        Game.Do("click Back To Menu", "wait 0.6");

        Assert.Equal("Start Screen", Application.loadedLevelName);
        Assert.False(Data.bannerView.Shown);
    }

    [Fact]
    public void ReadyRunsItsEffectsThenReadiesTheHeroAndLoadsThePlayState()
    {
        SetupState();
        // The seed makes the draw miss 1, so no rewarded ad plays.
        SeedAdDraw(false);
        string printed = Printed("click Ready", "wait 0.6");
        // Partway through the Ready effects, pip 4 and the + buttons are hidden and Ready is
        // disabled. Attack is still 3 because Ready has not run yet.
        Assert.False(Active("Attack Pip 4"));
        Assert.True(Active("Attack Pip 3"));
        Assert.False(Active("Attack +"));
        Assert.False(Game.Find<Button>("Ready").interactable);
        Assert.Equal(3f, Data.HeroAttack);

        printed += Printed("wait 1");
        Assert.Equal("Play State", Application.loadedLevelName);
        // The Play State is empty here, so the 1.1 (the fresh-install value from GameDataTests)
        // comes from the Setup code's own Ready.
        Assert.Equal(1.1f, Data.HeroAttack, 4);
        Assert.DoesNotContain("Ad shown", printed);
    }

    [Fact]
    public void ReadyShowsTheRewardedAdFirstOneTimeInFourteen()
    {
        SetupState();
        SeedAdDraw(true);
        // The 1.6 s wait covers the ad as well as the effects before the Play State loads.
        string printed = Printed("click Ready", "wait 1.6");

        Assert.Contains("Ad shown: rewardedVideo", printed);
        Assert.Contains("The ad was successfully shown.", printed);
        Assert.Equal("Play State", Application.loadedLevelName);
        Assert.Equal(1.1f, Data.HeroAttack, 4);
    }

    [Fact]
    public void ReadyLoadsThePlayStateWhenTheAdIsNotReadySkippedOrFailed()
    {
        // Three cases: an ad that is not ready, and a ready ad that is skipped or fails. Each
        // still leads to the Play State with the stats readied. SetupState starts each case from a
        // fresh install.
        foreach ((bool ready, ShowResult result) in new[] { (false, ShowResult.Finished), (true, ShowResult.Skipped), (true, ShowResult.Failed) })
        {
            SetupState();
            // The flags are set after SetupState's launch and before Ready, the point where the ad
            // is checked and shown.
            Advertisement.ReadyForTest = ready;
            Advertisement.ResultForTest = result;
            SeedAdDraw(true);
            Game.Do("click Ready", "wait 1.6");
            Assert.Equal("Play State", Application.loadedLevelName);
            Assert.Equal(1.1f, Data.HeroAttack, 4);
        }
    }

    // ---- the rules --------------------------------------------------------------------------

    [Fact]
    public void ALocalRowIsBlankForAZeroScoreAndFilledOtherwise()
    {
        StartScreen(() =>
        {
            PlayerPrefs.SetInt("Score2", 40); PlayerPrefs.SetInt("Type2", 2);
            PlayerPrefs.SetInt("Score3", 7);
        });
        var fx = Game.Find<UIFX>("Start UI");

        // Score1 is unset, so it reads 0 and row 1 stays blank. Slot 2 fills the second row, whose
        // position text carries trailing spaces.
        Assert.Equal("", Row(fx.pos, 0) + Row(fx.score, 0) + Row(fx.type, 0));
        Assert.Equal(new[] { "2.    ", "40", "Type\n2" }, new[] { Row(fx.pos, 1), Row(fx.score, 1), Row(fx.type, 1) });
        // Score3 has no saved type, so the type reads as the default 0.
        Assert.Equal("Type\n0", Row(fx.type, 2));
        Text blank = fx.type[0].GetComponent<Text>(), filled = fx.type[1].GetComponent<Text>();
        // A blank row must keep the same font size and line spacing as a filled one.
        Assert.Equal((filled.fontSize, filled.lineSpacing), (blank.fontSize, blank.lineSpacing));
    }

    [Fact]
    public void HowToPagesWrapFromOneToEightAndBack()
    {
        SetupState();
        var howTo = Game.Find<HowToScreen>("Demo Display");
        // Left from page 1 wraps to page 8, and Right from page 8 wraps back to page 1.
        Game.Do("click How To", "wait 0.6", "click How To Left");
        Assert.Equal((8, "Frenzy Mode"), (howTo.demoDisplayCount, Text("Demo Title")));

        Game.Do("click How To Right");
        Assert.Equal((1, "Plasma Shot"), (howTo.demoDisplayCount, Text("Demo Title")));
    }

    [Fact]
    public void ADeclinedPurchaseLeavesTheGameUnpaidAndOnlyTheStoreUnlocks()
    {
        SetupState();
        // The store declines by default, so nothing unlocks: the game stays unpurchased, the
        // banner stays and Upgrade stays shown.
        Game.Do("click Upgrade", "wait 0.6", "click Purchase");
        Assert.False(Data.purchased);
        Assert.True(Data.bannerView.Shown);
        Assert.True(Active("Upgrade"));

        // This flag makes the store approve the next purchase, which then sets purchased.
        UnityPurchasing.ApproveNextPurchaseForTest = true;
        Game.Do("click Purchase");
        Assert.True(Data.purchased);
    }
}
