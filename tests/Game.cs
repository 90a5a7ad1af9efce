using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh install or a relaunch of the game through the host.</summary>
public static class Game
{
    /// <summary>First launch on a fresh install: no saved values.</summary>
    public static void FreshInstall()
    {
        PlayerPrefs.DeleteAll();
        Host.Launch();
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.True(Host.Execute(c), c);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>The run's pools (the Play State's "All Object Pool").</summary>
    public static AllObjectPool Pool => Find<AllObjectPool>("All Object Pool");

    /// <summary>A fresh install whose player is named, straight into a run (a key on the splash).</summary>
    public static HeroControl Play(string playerName = "Ada")
    {
        FreshInstall();
        PlayerPrefs.SetString("PlayerName", playerName);
        Do("key space");
        return Find<HeroControl>("Hero");
    }

    /// <summary>A run half a second in, the hero on the start ground at y 4.</summary>
    public static HeroControl Run()
    {
        HeroControl hero = Play();
        Do("wait 0.5");
        return hero;
    }
}
