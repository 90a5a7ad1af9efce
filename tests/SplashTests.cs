/*
 * Launches the app and the splash scene under set PlayerPrefs. The tests check first-launch setup,
 * name entry, the move on to later scenes, and that the GameManager survives a reload.
 * Game.FreshInstall gives each test a clean first launch before its scripted steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SplashTests
{
    [Fact]
    public void LaunchRunsGameDataOnceAndShowsTheSplash()
    {
        PlayerPrefs.DeleteAll();
        // The keys are left over from an earlier install, before the first launch.
        PlayerPrefs.SetInt("Score1", 120);
        PlayerPrefs.SetInt("Type10", 2);
        Host.Launch();

        Assert.Equal("Splash Screen", Application.loadedLevelName);
        var data = Game.Find<GameData>("GameManager");
        // The first launch wipes old keys and sets FirstTime to 1.
        Assert.False(PlayerPrefs.HasKey("Score1"));
        Assert.False(PlayerPrefs.HasKey("Type10"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTime"));
        // All five upgrade points start at 3.
        Assert.Equal(new[] { 3, 3, 3, 3, 3 }, new[] { data.AttackPoint, data.HealthPoint, data.FuelPoint, data.JumpPoint, data.SPPoint });
        Assert.False(data.bannerView.Shown);
        Assert.True(data.adView.Loaded);
        // The banner stays hidden, the ad is loaded, and the physics step is set to 0.02 s.
        Assert.Equal(0.02f, Time.fixedDeltaTime);
    }

    [Fact]
    public void SubmitSavesTheNameAndLoadsTheStartScreen()
    {
        Game.FreshInstall();
        Game.Do("type NameBox Ada", "click Submit");

        Assert.Equal("Ada", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal("Start Screen", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("GameManager"));
    }

    [Fact]
    public void EmptySubmitSavesNothingAndFlashesThePlaceholder()
    {
        Game.FreshInstall();
        var placeholder = Game.Find<Text>("PlaceholderBox");
        // An empty submit stays on the splash, and the placeholder turns red within 0.28 s.
        Game.Do("click Submit", "wait 0.28");

        Assert.Equal("Splash Screen", Application.loadedLevelName);
        Assert.False(PlayerPrefs.HasKey("PlayerName"));
        Assert.True(placeholder.color.r > 0.9f && placeholder.color.g < 0.1f);

        Game.Do("wait 0.3");
        // Another 0.3 s brings it back to grey 0.196 at half alpha.
        Assert.Equal(new Color(0.196f, 0.196f, 0.196f, 0.5f), placeholder.color);
    }

    [Fact]
    public void AKeyOnTheSplashMovesOnToThePlayState()
    {
        Game.FreshInstall();
        Game.Do("key space");

        Assert.Equal("Play State", Application.loadedLevelName);
    }

    [Fact]
    public void RelaunchKeepsTheNameAndTheScores()
    {
        Game.FreshInstall();
        Game.Do("type NameBox Ada", "click Submit");
        PlayerPrefs.SetInt("Score1", 250);
        PlayerPrefs.SetInt("Type1", 3);

        // The second launch keeps the name and the scores, unlike the wipe on the first.
        Host.Launch();

        Assert.Equal("Splash Screen", Application.loadedLevelName);
        Assert.Equal("Ada", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(250, PlayerPrefs.GetInt("Score1"));
        Assert.Equal(3, PlayerPrefs.GetInt("Type1"));
    }

    [Fact]
    public void ReloadedSplashKeepsOneGameManager()
    {
        Game.FreshInstall();
        var first = GameObject.Find("GameManager");
        Game.Do("type NameBox Ada", "click Submit");
        Application.LoadLevel("Splash Screen");
        Game.Do("wait 0.1");

        Assert.Equal("Splash Screen", Application.loadedLevelName);
        // Reloading the splash keeps exactly one GameManager, the same instance as before.
        Assert.Single(Engine.Objects(), g => g.name == "GameManager");
        Assert.Same(first, GameObject.Find("GameManager"));
    }
}
