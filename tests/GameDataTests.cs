/*
 * Checks how GameData handles saved points: a relaunch keeps what PlayerPrefs holds, and Ready
 * turns the saved points into hero stats.
 */
using UnityEngine;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void LaterLaunchesKeepScoresAndPoints()
    {
        // FreshInstall has already launched the game once, so the Host.Launch below is a later
        // launch that finds these seeded values in place.
        Game.FreshInstall();
        PlayerPrefs.SetInt("Score2", 80);
        PlayerPrefs.SetInt("AttackPoint", 7);
        PlayerPrefs.SetInt("AttackLevel", 2);
        PlayerPrefs.SetInt("UnusedPoint", 4);

        Host.Launch();

        Assert.Equal(80, PlayerPrefs.GetInt("Score2"));
        Assert.Equal(7, PlayerPrefs.GetInt("AttackPoint"));
        Assert.Equal(2, PlayerPrefs.GetInt("AttackLevel"));
        Assert.Equal(4, PlayerPrefs.GetInt("UnusedPoint"));
        // Ready is not called in this test, so these are the stats GameData holds straight after
        // launch. Attack reads 7 here, while Ready on a fresh install gives 1.1.
        var data = Game.Find<GameData>("GameManager");
        Assert.Equal(7f, data.HeroAttack);
        Assert.Equal(5f, data.HeroHealthPoint);
        Assert.Equal(9f, data.HeroJumpHeight);
    }

    [Fact]
    public void ReadyWorksOutTheStatsFromTheSavedPoints()
    {
        Game.FreshInstall();
        var data = Game.Find<GameData>("GameManager");
        // A fresh install has no points saved, so these are the stats Ready works out from its
        // defaults.
        data.Ready();
        Assert.Equal(1.1f, data.HeroAttack, 4);
        Assert.Equal(5f, data.HeroHealthPoint, 4);
        Assert.Equal(5f, data.HeroFuelPoint, 4);
        Assert.Equal(9f, data.HeroJumpHeight);
        Assert.Equal(2.5f, data.HeroSpeed, 4);

        // Setting all five points and calling Ready again recomputes every stat from them. Speed
        // is asserted as the sum of three parts.
        PlayerPrefs.SetInt("AttackPoint", 5);
        PlayerPrefs.SetInt("HealthPoint", 1);
        PlayerPrefs.SetInt("FuelPoint", 4);
        PlayerPrefs.SetInt("JumpPoint", 2);
        PlayerPrefs.SetInt("SPPoint", 6);
        data.Ready();
        Assert.Equal(1.7f, data.HeroAttack, 4);
        Assert.Equal(2f, data.HeroHealthPoint, 4);
        Assert.Equal(6.5f, data.HeroFuelPoint, 4);
        Assert.Equal(8f, data.HeroJumpHeight);
        Assert.Equal(0.9f + 0.75f + 1.9f, data.HeroSpeed, 4);
    }
}
