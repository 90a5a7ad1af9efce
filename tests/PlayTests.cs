/*
 * Drives the play scene with scripted steps and single frames, and checks running, ground
 * building, shots, jumps, dashes, the shield, death, game over, pause, debug keys and the score
 * table. Every test starts its own run with Game.Play or Game.Run. It then alternates Game.Do
 * steps or Engine.Frame calls with asserts on the hero, the camera, pooled objects and
 * PlayerPrefs. Several tests write fields such as the spawner's GameTime and lastPos or the hero's
 * health directly to reach a state fast.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Shortcuts for the hero's physics body, the camera's x and the distance text; the two
    /// properties look their object up again on every read.
    /// </summary>
    static Rigidbody Body(HeroControl hero) => hero.GetComponent<Rigidbody>();
    static float CameraX => GameObject.Find("Main Camera").transform.position.x;
    static string GameTime => Game.Find<Text>("Canvas/Game Time").text;

    [Fact]
    public void TheRunMovesHeroCameraAndMetresAndBuildsGroundAhead()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 3");

        float speed = Game.Find<GameData>("GameManager").HeroSpeed;
        // Two asserts pin the run speed to 2.5 per second, and the body must move at exactly that
        // speed.
        Assert.Equal(2.5f, speed, 3);
        Assert.Equal(speed, Body(hero).velocity.x, 3);
        // Three seconds at 2.5 per second is 7.5, and the range allows for that.
        Assert.InRange(hero.transform.position.x, 7f, 8f);
        // The camera stays 2 units ahead of the hero, to one decimal.
        Assert.Equal(2f, CameraX - hero.transform.position.x, 1);
        // The distance text ends in "m", which is trimmed off before parsing.
        Assert.InRange(float.Parse(GameTime.TrimEnd('m')), 14f, 16f);
        GameObject[] ground = GameObject.FindGameObjectsWithTag("Platform");
        // Ground must already exist more than 10 units ahead of the camera, and none may be left
        // more than 11 units behind it.
        Assert.Contains(ground, g => g.transform.position.x > CameraX + 10);
        Assert.DoesNotContain(ground, g => g.transform.position.x < CameraX - 11);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Cloud"));
    }

    [Fact]
    public void AfterABossFightTheGroundPicksItsKindAgain()
    {
        Game.Run();
        PlatformSpawner spawner = Game.Find<PlatformSpawner>("Platform Spawner");
        int lastPos = spawner.lastPos;
        // 25 m before the boss mark; a stretch of boss ground is built at once, far behind.
        spawner.GameTime = 974.5f;
        spawner.lastPos = -5000;
        Game.Do("wait 0.02");
        // Restoring lastPos lets later ground continue from the real end of the track.
        spawner.lastPos = lastPos;
        spawner.InvokeBossKilled();
        Game.Do("wait 2.1");

        // Then a stretch every frame. Floating pieces may come from 100 m on; the run before the
        // boss was under that.
        spawner.lastPos = -5000;
        bool floating = false;
        // At most 90 frames, stopping as soon as a floating piece appears.
        for (int i = 0; i < 90 && !floating; i++)
        {
            Engine.Frame();
            floating = Engine.Objects().Any(g => g.name.StartsWith("Ground Float") || g.name == "Stone Float(Clone)");
        }
        Assert.True(floating);
    }

    [Fact]
    public void ATileRecycledWhileSinkingComesBackOnItsRowAndStaysThere()
    {
        HeroControl hero = Game.Run();
        Vector3 at = new Vector3(hero.transform.position.x, -20, 0);
        // The column is spawned far below the hero at y -20, under its x.
        GameObject column = Game.Pool.GroundT1.Spawn(at, Quaternion.identity);
        Transform tile = column.transform.GetChild(0);
        // The sink a kinematic tile starts 6 times in 100 from 100 m on, with the hero in reach.
        tile.gameObject.SendMessage("MoveDown");
        Game.Do("wait 1");
        // After a second the tile has sunk more than half a unit.
        Assert.True(tile.localPosition.y < -0.5f);

        column.Recycle();
        // Recycling and spawning again must hand back the same instance.
        Assert.Same(column, Game.Pool.GroundT1.Spawn(at, Quaternion.identity));
        Game.Do("wait 1");
        // The reused tile is back at local y 0 and still there a second later, so the sink did not
        // carry over.
        Assert.Equal(0f, tile.localPosition.y);
    }

    [Fact]
    public void AReusedGroundStackKeepsItsPropOnlySlots()
    {
        Game.Run();
        GameObject stack = Game.Pool.GroundRandomT.Spawn(new Vector3(0, -20, 0), Quaternion.identity);
        stack.Recycle();
        // The same stack comes back from the pool.
        Assert.Same(stack, Game.Pool.GroundRandomT.Spawn(new Vector3(0, -20, 0), Quaternion.identity));
        PlatformRandomParent parent = stack.GetComponent<PlatformRandomParent>();
        Assert.Equal(100, parent.groundArrayList.Count);
        // The list still holds 100 slots, and none of the last 20 (index 80 on) holds GroundMid.
        Assert.DoesNotContain(parent.GroundMid, parent.groundArrayList.Skip(80));
    }

    [Fact]
    public void TapFiresABasicShotThatFliesAheadAndIsRecycled()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5", "tap");

        // Single also checks that exactly one basic shot exists.
        GameObject shot = Engine.Objects().Single(g => g.name == "Hero Fire Basic(Clone)");
        float x = shot.transform.position.x;
        Game.Do("wait 0.1");
        // More than 0.3 in 0.1 s is faster than 3 units per second.
        Assert.True(shot.transform.position.x > x + 0.3f);
        Game.Do("wait 3");
        // Three seconds later the shot is inactive, back in its pool.
        Assert.False(shot.activeInHierarchy);
    }

    [Fact]
    public void SwipeUpJumpsOnGroundAndJetsOnceInTheAirForOneFuel()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5", "swipe up");
        // The first swipe, made on the ground, is a jump.
        Assert.True(Body(hero).velocity.y > 5f);
        Game.Do("wait 0.1");

        float fuel = hero.HeroFuelPointRef;
        Game.Do("swipe up");
        // The second swipe, made in the air, costs between 0.85 and 1 fuel and lifts harder than
        // the jump.
        Assert.InRange(hero.HeroFuelPointRef, fuel - 1f, fuel - 0.85f);
        Assert.True(Body(hero).velocity.y > 8f);

        fuel = hero.HeroFuelPointRef;
        Game.Do("wait 0.05", "swipe up");
        // A third swipe 0.05 s later gives no second jet: fuel has only refilled since.
        Assert.True(hero.HeroFuelPointRef > fuel);
    }

    [Fact]
    public void SwipeDownLandsFast()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5", "swipe up", "wait 0.1", "swipe down");
        // The swipe down drives the hero below -10 at once, and 0.2 s later it stands at height 4.
        Assert.True(Body(hero).velocity.y < -10f);
        Game.Do("wait 0.2");
        Assert.Equal(4f, hero.transform.position.y, 1);
    }

    [Fact]
    public void HoldRaisesTheShieldUntilReleaseAndEachHoldRaisesItAgain()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5");
        // Two holds in a row show that the shield rises again after being put away.
        for (int hold = 0; hold < 2; hold++)
        {
            // One Began touch at screen point (640, 360), then 20 Stationary frames at the same
            // point.
            Input.SetTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(640, 360) });
            Engine.Frame();
            for (int i = 0; i < 20; i++)
            {
                Input.SetTouch(new Touch { phase = TouchPhase.Stationary, position = new Vector2(640, 360) });
                Engine.Frame();
            }
            Assert.True(hero.ShieldOn);
            GameObject shield = hero.transform.Find("Hero Shield(Clone)").gameObject;
            Input.SetTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(640, 360) });
            Engine.Frame();
            Assert.False(hero.ShieldOn);

            // Put away once its animator is in "Hero Shield Deactivation".
            Game.Do("wait 0.3");
            // Unity's == reports a destroyed object as null, so this checks the shield object was
            // destroyed.
            Assert.True(shield == null);
            Game.Do("wait 1");
        }
    }

    [Fact]
    public void ReleasingTheShieldSwingsItOutAndBackToRest()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5", "hold 0.5");
        Transform shield = hero.transform.Find("Hero Shield(Clone)");
        // The peak local x is tracked over 9 frames after the release.
        float reach = 0;
        for (int i = 0; i < 9; i++)
        {
            Engine.Frame();
            reach = Mathf.Max(reach, shield.localPosition.x);
        }
        Assert.Equal(0.4f, reach, 1);
        Game.Do("wait 0.1");
        // Back at rest the shield sits at x 0 and z 0.1.
        Assert.Equal(0f, shield.localPosition.x, 1);
        Assert.Equal(0.1f, shield.localPosition.z, 1);
    }

    [Fact]
    public void ASecondSlashHoldsTheHeadsPunchForItsOwnTime()
    {
        HeroControl hero = Game.Run();
        HeroHead head = hero.GetComponentInChildren<HeroHead>();
        hero.HeroSlash();
        Game.Do("wait 0.2");
        // The second slash comes 0.2 s after the first.
        hero.HeroSlash();
        Game.Do("wait 0.15");
        // At 0.35 s after the first slash the punch sprite still shows, so the second slash timed
        // the punch afresh.
        Assert.Same(head.headPunch, head.GetComponent<SpriteRenderer>().sprite);
        Game.Do("wait 0.2");
        Assert.Same(head.headIdle, head.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void SwipeRightDashesWhileFuelLastsAndFuelRefills()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5");
        float fuel = hero.HeroFuelPointRef;
        Game.Do("swipe right");
        Assert.True(Body(hero).velocity.x > 10f);
        // The dash goes past 10 and costs more than 0.5 fuel.
        Assert.True(hero.HeroFuelPointRef < fuel - 0.5f);
        Game.Do("wait 0.3");
        // After 0.3 s the hero is back at the run speed of 2.5.
        Assert.Equal(2.5f, Body(hero).velocity.x, 1);

        fuel = hero.HeroFuelPointRef;
        Game.Do("wait 1");
        // Fuel refills about 0.5 per second.
        Assert.Equal(fuel + 0.5f, hero.HeroFuelPointRef, 1);
    }

    [Fact]
    public void DeathSavesTheRunShowsGameOverAndTheStartScreenListsIt()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 1");
        // Health is dropped to 0.1, and one second later the run is over.
        hero.HeroHealthPointRef = 0.1f;
        Game.Do("wait 1");

        int score = PlayerPrefs.GetInt("Score1");
        // The run's score lands in slot 1 with type 1.
        Assert.InRange(score, 4, 6);
        Assert.Equal(1, PlayerPrefs.GetInt("Type1"));
        GameData data = Game.Find<GameData>("GameManager");
        // Game over shows the banner and the full-screen ad once.
        Assert.True(data.bannerView.Shown);
        Assert.Equal(1, data.adView.TimesShown);
        Assert.NotNull(GameObject.Find("Restart"));
        Assert.NotNull(GameObject.Find("Setup"));
        Assert.NotNull(GameObject.Find("Back to Menu"));
        Assert.False(hero.enabled);

        Game.Do("click Back to Menu", "wait 1");
        Assert.Equal("Start Screen", Application.loadedLevelName);
        // The start screen lists the saved score first, and the leaderboard holds it as its only
        // entry.
        Assert.Equal(score.ToString(), Game.Find<UIFX>("Start UI").score[0].GetComponent<Text>().text);
        Assert.Equal(score, dreamloLeaderBoard.GetSceneDreamloLeaderboard().ToListHighToLow().Single().score);
    }

    [Fact]
    public void GameOverRestartRunsThePlayStateAgainAndSetupLoadsItsScene()
    {
        HeroControl hero = Game.Play();
        hero.HeroHealthPointRef = 0.1f;
        // Restart loads Play State with a live hero.
        Game.Do("wait 1", "click Restart", "wait 2");
        Assert.Equal("Play State", Application.loadedLevelName);
        Assert.True(Game.Find<HeroControl>("Hero").enabled);

        // The hero is looked up again, since the restart made a new one.
        Game.Find<HeroControl>("Hero").HeroHealthPointRef = 0.1f;
        Game.Do("wait 1", "click Setup", "wait 1");
        Assert.Equal("Setup State", Application.loadedLevelName);
    }

    [Fact]
    public void TheRestartAdRunsThePlayStateAgainWhenNotReadySkippedOrFailed()
    {
        // Ad not ready, skipped or failed: each of the three cases must still restart play.
        foreach ((bool ready, ShowResult result) in new[] { (false, ShowResult.Finished), (true, ShowResult.Skipped), (true, ShowResult.Failed) })
        {
            Game.Play().HeroHealthPointRef = 0.1f;
            Game.Do("wait 1");
            // Test hooks on Advertisement set readiness and the show result.
            Advertisement.ReadyForTest = ready;
            Advertisement.ResultForTest = result;
            Game.Find<PauseButton>("Pause").ShowRewardedAd();
            Game.Do("wait 0.1");
            Assert.True(Game.Find<HeroControl>("Hero").enabled);
        }
    }

    [Fact]
    public void PauseStopsTimeAndResumeRunsIt()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 1", "click Pause", "wait 0.5");
        // Pause sets timeScale to 0, and the hero then holds its x for a full second.
        Assert.Equal(0f, Time.timeScale);
        float x = hero.transform.position.x;
        Game.Do("wait 1");
        Assert.Equal(x, hero.transform.position.x);
        Assert.NotNull(GameObject.Find("Resume"));

        Game.Do("click Resume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        // After Resume the hero moves more than 2 units in a second, and the Resume button is
        // gone.
        Assert.True(hero.transform.position.x > x + 2f);
        Assert.Null(GameObject.Find("Resume"));
    }

    [Fact]
    public void DebugKeysFillHealthAndFuelAndTeleport()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5", "key l");
        // Key l fills health and fuel to 500.
        Assert.Equal(500f, hero.HeroHealthPointRef, 0);
        Assert.Equal(500f, hero.HeroFuelPointRef, 0);

        Game.Do("key w", "wait 1");
        // Key w brings the hero to no more than 2 units behind the camera, still alive.
        Assert.True(hero.transform.position.x >= CameraX - 2f);
        Assert.True(hero.enabled);
    }

    [Fact]
    public void TeleportWithNoGroundAheadStillBringsTheHeroBack()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5");
        // Camera at 10.3 gives column 12, so ground with x between 7 and 19 is switched off.
        int column = Mathf.FloorToInt(CameraX) + 2;
        foreach (GameObject ground in GameObject.FindGameObjectsWithTag("Platform"))
            if (Mathf.Abs(ground.transform.position.x - column - 1) < 6) ground.SetActive(false);

        Game.Do("key w", "wait 0.7");
        // Even with no ground ahead, the hero's scale returns to 1 by 1 after the teleport.
        Assert.Equal(1f, hero.transform.localScale.x, 2);
        Assert.Equal(1f, hero.transform.localScale.y, 2);
    }

    // ---- rules ------------------------------------------------------------------------------

    [Fact]
    public void EachOfTheThreeDeathsEndsTheRun()
    {
        HeroControl hero = Game.Play();
        Game.Do("wait 0.5");
        // Low health ends the run within 0.1 s.
        hero.HeroHealthPointRef = 0.2f;
        Game.Do("wait 0.1");
        Assert.False(hero.enabled);

        hero = Game.Play();
        Game.Do("wait 0.5");
        // Falling to y -1 ends the run.
        hero.transform.position = new Vector3(hero.transform.position.x, -1f, 0);
        Game.Do("wait 0.1");
        Assert.False(hero.enabled);

        hero = Game.Play();
        Game.Do("wait 0.5");
        // The camera pushed 3.2 ahead leaves the hero alive, and 0.2 more ends the run, so the
        // limit lies between the two.
        GameObject.Find("Main Camera").transform.position += Vector3.right * 3.2f;
        Game.Do("wait 0.05");
        Assert.True(hero.enabled);
        GameObject.Find("Main Camera").transform.position += Vector3.right * 0.2f;
        Game.Do("wait 0.05");
        Assert.False(hero.enabled);
    }

    [Fact]
    public void AddScoreKeepsTheTopTenHighToLow()
    {
        HeroControl hero = Game.Play();
        for (int i = 1; i <= 10; i++)
        {
            // Ten slots are filled with 100 down to 10, all of type 9.
            PlayerPrefs.SetInt("Score" + i, 110 - i * 10);
            PlayerPrefs.SetInt("Type" + i, 9);
        }
        // GameTime 55.4 scores 55, which goes into slot 6. The lower scores shift down one slot
        // and 10 falls off the table.
        Game.Find<PlatformSpawner>("Platform Spawner").GameTime = 55.4f;
        Game.Find<Leaderboard>("GameManager").AddScore();

        int[] scores = Enumerable.Range(1, 10).Select(i => PlayerPrefs.GetInt("Score" + i)).ToArray();
        Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, scores);
        // The new entry is type 1, and the old type 9 of slot 6 has moved to slot 7.
        Assert.Equal(1, PlayerPrefs.GetInt("Type6"));
        Assert.Equal(9, PlayerPrefs.GetInt("Type7"));

        Game.Find<PlatformSpawner>("Platform Spawner").GameTime = 5f;
        Game.Find<Leaderboard>("GameManager").AddScore();
        // A score of 5 is below the lowest entry, 20, so the table is unchanged.
        Assert.Equal(20, PlayerPrefs.GetInt("Score10"));
    }
}
