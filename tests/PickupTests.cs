/*
 * Exercises a live run from Game.Run by spawning pool objects near the hero (weapon pickups,
 * shots, tile columns, chests, coins, life and fuel drops, assists), letting simulated time pass
 * and checking the effects. Spawned records which objects turn active while commands run, by
 * hooking Engine.AfterUpdate. Column supplies a tile target, Prefab looks up a pool prefab by
 * field name, and Absorb checks a drop's wait-then-fly timing. Several tests spawn the same prefab
 * twice and use Assert.Same to confirm the pool handed back the recycled object, then check that
 * no state from its earlier life carries over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PickupTests
{
    /// <summary>
    /// A slash in GameObject.Find names a path in the hierarchy, so this is the Warp Fill child of
    /// Warp Bar.
    /// </summary>
    static WarpBar Warp => Game.Find<WarpBar>("Warp Bar/Warp Fill");
    static GameData Data => Game.Find<GameData>("GameManager");

    /// <summary>Names of the objects that became active in any frame while the commands ran.</summary>
    static List<string> Spawned(params string[] commands)
    {
        // Everything already active is marked as seen, so only objects that turn active during the
        // commands are reported.
        HashSet<GameObject> seen = Engine.Objects().Where(g => g.activeInHierarchy).ToHashSet();
        List<string> names = new List<string>();
        // Look runs after every engine update, so an object active for a single frame is still
        // caught.
        void Look()
        {
            // HashSet.Add returns false for an object already seen, so each object is listed once,
            // even if the pool deactivates and reuses it. Distinct objects sharing a name are each
            // listed.
            foreach (GameObject g in Engine.Objects())
                if (g.activeInHierarchy && seen.Add(g)) names.Add(g.name);
        }
        Engine.AfterUpdate += Look;
        // Look runs once more after the commands to catch the final frame. The handler is removed
        // in finally so it never outlives this call.
        try { Game.Do(commands); Look(); }
        finally { Engine.AfterUpdate -= Look; }
        return names;
    }

    [Fact]
    public void AWeaponPickupShowsItsNameAndSwitchesTheWeaponTheTapFires()
    {
        HeroControl hero = Game.Run();
        HeroFirePickUp pickup = Game.Pool.HeroFirePickUp.Spawn(hero.transform.position + Vector3.right * 1.5f, Quaternion.identity)
            .GetComponent<HeroFirePickUp>();
        // The weapon number is read from the pickup before the hero takes it, since the pickup
        // decides which weapon follows.
        int weapon = pickup.firePickupNo;
        Game.Do("wait 1");

        Assert.False(pickup.gameObject.activeSelf);
        // Single requires exactly one label clone to exist.
        FirePickUpTextFX label = Engine.Objects().Single(g => g.name == "Hero Fire Text FX(Clone)").GetComponent<FirePickUpTextFX>();
        // Weapon numbers are the odd values 1 to 11. Each maps to its label sprite and to the shot
        // prefab a tap must then spawn.
        var labels = new Dictionary<int, Sprite> {
            [1] = label.FireBasicTextSprite, [3] = label.FireVTextSprite, [5] = label.FireShortTextSprite,
            [7] = label.FireLaserTextSprite, [9] = label.FireDoubleTextSprite, [11] = label.FireWideTextSprite };
        Assert.Same(labels[weapon], label.GetComponent<SpriteRenderer>().sprite);
        var shots = new Dictionary<int, string> {
            [1] = "Hero Fire Basic(Clone)", [3] = "Hero Fire V(Clone)", [5] = "Hero Fire Short(Clone)",
            [7] = "Hero Fire Laser(Clone)", [9] = "Hero Fire Double(Clone)", [11] = "Hero Fire Wide(Clone)" };
        Assert.Contains(shots[weapon], Spawned("tap"));
    }

    [Fact]
    public void TheLabelStopsFlashingOnceRecycled()
    {
        HeroControl hero = Game.Run();
        Game.Pool.HeroFirePickUp.Spawn(hero.transform.position + Vector3.right * 1.5f, Quaternion.identity);
        Game.Do("wait 1");
        GameObject label = Engine.Objects().Single(g => g.name == "Hero Fire Text FX(Clone)");
        Game.Do("wait 1.5");
        Assert.False(label.activeSelf);
        // The label has been recycled 2.5 s after the pickup spawned. Its colour must then hold
        // still over the next 0.1 s, so no flashing carries on while it is inactive.
        Color color = label.GetComponent<SpriteRenderer>().color;
        Game.Do("wait 0.1");
        Assert.Equal(color, label.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void EachWeaponFiresItsOwnShotsAndItsProShotsInFrenzy()
    {
        HeroControl hero = Game.Run();
        var shots = new Dictionary<int, string[]> {
            [1] = new[] { "Hero Fire Basic" }, [3] = new[] { "Hero Fire V", "Hero Fire Basic" },
            [5] = new[] { "Hero Fire Short", "Hero Fire Short Child" }, [7] = new[] { "Hero Fire Laser" },
            [9] = new[] { "Hero Fire Double", "Hero Fire Double Children", "Hero Fire Double Children" },
            [11] = new[] { "Hero Fire Wide", "Hero Fire Wide Children", "Hero Fire Wide Children" } };
        var proShots = new Dictionary<int, string[]> {
            [1] = new[] { "Hero Fire Basic Pro" }, [3] = new[] { "Hero Fire VPro", "Hero Fire Basic Pro" },
            [5] = new[] { "Hero Fire Short Pro" }, [7] = new[] { "Hero Fire Laser Pro" },
            [9] = new[] { "Hero Fire Double Pro", "Hero Fire Double Pro Children", "Hero Fire Double Pro Children" },
            [11] = new[] { "Hero Fire Wide Pro" }.Concat(Enumerable.Repeat("Hero Fire Wide Pro Children", 4)).ToArray() };
        // First pass, plain shots. Before the second pass, 100 coins fill the warp bar to start
        // frenzy, and each weapon then fires its pro shots.
        foreach (var table in new[] { shots, proShots })
        {
            if (table == proShots) Warp.PickUpCoins(100);
            foreach (var (weapon, names) in table)
            {
                hero.SwitchFire(weapon);
                // Particle effects are dropped and "(Clone)" is stripped. Comparing the sorted
                // lists checks counts as well as names, e.g. Double fires one parent and two
                // children, and V also fires a Basic shot.
                List<string> fired = Spawned("tap", "wait 0.3").Where(n => n.StartsWith("Hero Fire") && !n.Contains("Particle")).Select(n => n.Replace("(Clone)", "")).ToList();
                Assert.Equal(names.OrderBy(n => n), fired.OrderBy(n => n));
            }
        }
    }

    /// <summary>Shots tilted on enable (the V shots, a reflected shot) or at spawn (a split child) fly along their tilt.</summary>
    [Theory]
    [InlineData("HeroFireV")]
    [InlineData("HeroFireVPro")]
    [InlineData("HeroFireWideChildren")]
    [InlineData("ReflectedFire")]
    public void ATiltedShotFliesAlongItsTilt(string shot)
    {
        HeroControl hero = Game.Run();
        // Spawned 3 above the hero at 30 degrees. The tilt is read after Spawn, so it is whatever
        // angle the shot set when enabled.
        Transform fire = Prefab(shot).Spawn(hero.transform.position + Vector3.up * 3, Quaternion.Euler(0, 0, 30)).transform;
        // eulerAngles.z is from 0 to 360, and this maps it to the range -180 to 180 that Atan2
        // uses, e.g. 330 becomes -30.
        float tilt = fire.eulerAngles.z > 180 ? fire.eulerAngles.z - 360 : fire.eulerAngles.z;
        Vector3 start = fire.position;
        Game.Do("wait 0.05");
        // The path's angle over 0.05 s must lie within 3 degrees of the tilt.
        Vector3 path = fire.position - start;
        // A reflected shot also drifts sideways, by under 3 degrees.
        Assert.InRange(Mathf.Atan2(path.y, path.x) * Mathf.Rad2Deg, tilt - 3, tilt + 3);
    }

    /// <summary>A column of eight tiles placed ahead of the hero; its tile in row 4 is at his height.</summary>
    static Transform Column(HeroControl hero, float ahead)
    {
        // The column's x is rounded to a whole number and its y and z are 0. The short wait lets
        // it run its first frames before a test aims at it.
        Transform column = Game.Pool.GroundT8.Spawn(new Vector3(Mathf.Round(hero.transform.position.x + ahead), 0, 0), Quaternion.identity).transform;
        Game.Do("wait 0.05");
        return column;
    }

    /// <summary>
    /// Reads a public AllObjectPool field by name via reflection. An unknown name gives null from
    /// GetField and fails with a NullReferenceException.
    /// </summary>
    static GameObject Prefab(string field) => (GameObject)typeof(AllObjectPool).GetField(field).GetValue(Game.Pool);

    [Fact]
    public void TappedShotsBreakTheTileAheadAtZeroLife()
    {
        HeroControl hero = Game.Run();
        Platform tile = Column(hero, 4).GetChild(4).GetComponent<Platform>();

        // Each basic shot takes one hero attack. With the fresh-install attack 1.1, two shots
        // leave 2.4 − 2.2 = 0.2, and the third breaks the tile with a green explosion.
        Game.Do("tap", "wait 0.3", "tap", "wait 0.3");
        Assert.True(tile.gameObject.activeSelf);
        Assert.Equal(2.4f - 2 * Data.HeroAttack, tile.platformLife, 3);
        Assert.Contains("Green Explosion(Clone)", Spawned("tap", "wait 0.3"));
        Assert.False(tile.gameObject.activeSelf);
    }

    /// <summary>The plain short shot, the one with a longer one riding on it, and the pro one.</summary>
    [Theory]
    [InlineData("HeroFire2")]
    [InlineData("HeroFireShort")]
    [InlineData("HeroFireShortPro")]
    public void AShortShotStoppedByATileKeepsNoOldTimerWhenReused(string kind)
    {
        HeroControl hero = Game.Run();
        Transform tile = Column(hero, 6).GetChild(4);
        // The tile is 6 ahead, and the shot spawns 0.3 left of it so it hits within 0.1 s.
        GameObject shot = Prefab(kind).Spawn(tile.position + Vector3.left * 0.3f, Quaternion.identity);
        Game.Do("wait 0.1");
        Assert.False(shot.activeSelf);

        // Reused, it collapses 0.15 s after this spawn and is gone 0.1 s later, not on the old timer.
        Assert.Same(shot, Prefab(kind).Spawn(hero.transform.position + Vector3.up * 5, Quaternion.identity));
        Game.Do("wait 0.2");
        Assert.True(shot.activeSelf);
    }

    [Theory]
    [InlineData("HeroFireBasic", 1f, 0f)]
    [InlineData("HeroFireBasicPro", 1.5f, 0f)]
    [InlineData("HeroFireShort", 2f, 0f)]
    [InlineData("HeroFireShortPro", 2.5f, 0f)]
    [InlineData("HeroFire2", 3f, 0f)]
    [InlineData("HeroFireLaser", 0f, 3f)]
    [InlineData("DashAttack", 0f, 5f)]
    [InlineData("AssistLaserFire", 0f, 1f)]
    public void ATileLosesTheHeroAttackTimesItsShotsFactor(string shot, float factor, float flat)
    {
        HeroControl hero = Game.Run();
        Platform tile = Column(hero, 6).GetChild(4).GetComponent<Platform>();
        // Life 100 keeps the tile alive, so the loss can be read off: factor × attack + flat. E.g.
        // HeroFireBasicPro with attack 1.1 leaves 100 − 1.65 = 98.35, and the laser leaves 97.
        tile.platformLife = 100;

        Prefab(shot).Spawn(tile.transform.position + Vector3.left * 0.3f, Quaternion.identity);
        Game.Do("wait 0.02");
        Assert.Equal(100 - factor * Data.HeroAttack - flat, tile.platformLife, 3);
    }

    [Theory]
    [InlineData("HeroFireBasic", 1f)]
    [InlineData("HeroFireLaser", 3f)]
    [InlineData("DashAttack", 5f)]
    public void AChestLosesOneAShotThreeALaserAndFiveADash(string shot, float damage)
    {
        HeroControl hero = Game.Run();
        // A chest placed like the column's row-4 tile: a whole-number x 6 ahead and y 4.
        Chest chest = Game.Pool.Chest.Spawn(new Vector3(Mathf.Round(hero.transform.position.x + 6), 4, 0), Quaternion.identity).GetComponent<Chest>();
        Game.Do("wait 0.05");
        chest.platformLife = 100;

        Prefab(shot).Spawn(chest.transform.position + Vector3.left * 0.3f, Quaternion.identity);
        Game.Do("wait 0.02");
        // Unlike a tile, a chest loses a fixed amount per shot kind, not one scaled by attack.
        Assert.Equal(100 - damage, chest.platformLife, 3);
    }

    [Theory]
    [InlineData("HeroFireBasic")]
    [InlineData("DashAttack")]
    public void ABrokenChestSpillsTenCoinsAndFiveBigCoins(string shot)
    {
        HeroControl hero = Game.Run();
        Chest chest = Game.Pool.Chest.Spawn(new Vector3(Mathf.Round(hero.transform.position.x + 6), 4, 0), Quaternion.identity).GetComponent<Chest>();
        Game.Do("wait 0.05");
        // With life 0.5, a single hit from either shot breaks the chest.
        chest.platformLife = 0.5f;

        Prefab(shot).Spawn(chest.transform.position + Vector3.left * 0.3f, Quaternion.identity);
        List<string> spilled = Spawned("wait 0.02");
        Assert.False(chest.gameObject.activeSelf);
        Assert.Equal(10, spilled.Count(n => n == "Gold Coin(Clone)"));
        Assert.Equal(5, spilled.Count(n => n == "Gold Coin Big(Clone)"));
    }

    [Fact]
    public void CoinsOnTheGroundAheadAreTakenAndFillTheWarpBarOneOrFiveEach()
    {
        HeroControl hero = Game.Run();
        // Coins 2, 2.5 and 3 units ahead and slightly below the hero's position. Two small coins
        // and one big one give 1 + 1 + 5 = 7.
        GameObject[] coins = new[] { Game.Pool.GoldCoin, Game.Pool.GoldCoin, Game.Pool.GoldCoinBig }.Select((prefab, i) =>
            prefab.Spawn(hero.transform.position + new Vector3(2 + i * 0.5f, -0.2f, -0.5f), Quaternion.identity)).ToArray();
        // Landed: the burst each coin gets on appearing is spent.
        foreach (GameObject coin in coins) coin.GetComponent<Rigidbody>().velocity = Vector3.zero;

        Game.Do("wait 1.5");
        Assert.Equal(7, Warp.PowerCount);
        Assert.All(coins, c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void AFullWarpBarStartsFrenzyWhereCoinsCountTripleUntilItDrainsAndTheStatsReturn()
    {
        HeroControl hero = Game.Run();
        float attack = Data.HeroAttack;
        // 99 plus one coin reaches 100, which fills the bar and starts frenzy.
        Warp.PowerCount = 99;
        Warp.PickUpCoins(1);
        Game.Do("wait 0.1");

        Assert.True(hero.IsFrenzy);
        // In frenzy, speed is 4 and attack is 1.5 times its value before.
        Assert.Equal(4f, Data.HeroSpeed);
        Assert.Equal(attack * 1.5f, Data.HeroAttack, 4);
        float count = Warp.PowerCount;
        // In frenzy a big coin worth 5 adds 15.
        Warp.PickUpCoins(5);
        Assert.Equal(count + 15, Warp.PowerCount);
        // This sets both the hero's health and the local to 1. In frenzy, health must rise by more
        // than 0.15 within a second.
        float health = hero.HeroHealthPointRef = 1;
        Game.Do("wait 1");
        Assert.True(hero.HeroHealthPointRef > health + 0.15f);

        // With 10 left, the bar drains within a second, frenzy ends, and speed 2.5 and the earlier
        // attack return.
        Warp.PowerCount = 10;
        Game.Do("wait 1");
        Assert.False(hero.IsFrenzy);
        Assert.Equal(2.5f, Data.HeroSpeed);
        Assert.Equal(attack, Data.HeroAttack, 4);
    }

    [Fact]
    public void TheSkillButtonEmptiesTheBarAndTeleportsTheHeroOntoGroundAhead()
    {
        HeroControl hero = Game.Run();
        // 30 power is enough for the skill. It empties the bar and moves the hero over 3 units
        // ahead within 0.5 s.
        Warp.PowerCount = 30;
        float x = hero.transform.position.x;

        Game.Do("click Skill", "wait 0.5");
        Assert.Equal(0, Warp.PowerCount);
        Assert.True(hero.transform.position.x > x + 3);
        Game.Do("wait 1");
        // A second later, a 1-unit ray downward must hit a collider tagged Platform.
        Assert.True(Physics.Raycast(hero.transform.position, Vector3.down, out RaycastHit hit, 1f));
        Assert.Equal("Platform", hit.collider.tag);
    }

    /// <summary>Spawns the drop near the hero; it stays put for 0.4 s, then flies into him.</summary>
    static void Absorb(HeroControl hero, GameObject prefab)
    {
        // The drop spawns 3 right of and 2 above the hero. At 0.3 s its position must be exactly
        // unchanged, and by 0.5 s it has been absorbed.
        Vector3 at = hero.transform.position + new Vector3(3, 2, -0.5f);
        GameObject drop = prefab.Spawn(at, Quaternion.identity);
        Game.Do("wait 0.3");
        Assert.Equal(at, drop.transform.position);
        Game.Do("wait 0.2");
        Assert.False(drop.activeSelf);
    }

    [Fact]
    public void LifeAndFuelDropsFlyIntoTheHeroAndRaiseHisHealthAndFuel()
    {
        HeroControl hero = Game.Run();
        // Full is raised to 10 and current set to 2, so no drop below is clipped by the cap.
        hero.HeroHealthPointFull = hero.HeroFuelPointFull = 10;
        hero.HeroHealthPointRef = hero.HeroFuelPointRef = 2;

        Absorb(hero, Game.Pool.GameLife);
        // A life drop adds 1 and a big one adds 2.
        Assert.Equal(3f, hero.HeroHealthPointRef, 3);
        Absorb(hero, Game.Pool.GameLifeBig);
        Assert.Equal(5f, hero.HeroHealthPointRef, 3);

        // Fuel also refills by itself, 0.5 a second.
        Absorb(hero, Game.Pool.GameFuel);
        // Fuel has refilled for 1.5 s by now (three Absorb calls of 0.5 s each), and 1.5 × 0.5 =
        // 0.75. Compared to one decimal because it keeps refilling.
        Assert.Equal(2f + 1f + 0.75f, hero.HeroFuelPointRef, 1);
        Absorb(hero, Game.Pool.GameFuelBig);
        // Start 2, plus 3 from both fuel drops, plus 1 from 2 s of refilling over four Absorb
        // calls. Health is unchanged, so health does not refill on its own.
        Assert.Equal(2f + 3f + 1f, hero.HeroFuelPointRef, 1);
        Assert.Equal(5f, hero.HeroHealthPointRef, 3);
    }

    [Fact]
    public void LifeAndFuelDropsStopAtFull()
    {
        HeroControl hero = Game.Run();
        // 0.5 below full, so a big life drop would overshoot and must stop at full.
        hero.HeroHealthPointRef = hero.HeroHealthPointFull - 0.5f;
        Absorb(hero, Game.Pool.GameLifeBig);
        Assert.Equal(hero.HeroHealthPointFull, hero.HeroHealthPointRef);
        Absorb(hero, Game.Pool.GameLife);
        Assert.Equal(hero.HeroHealthPointFull, hero.HeroHealthPointRef);

        hero.HeroFuelPointRef = hero.HeroFuelPointFull - 0.5f;
        Absorb(hero, Game.Pool.GameFuelBig);
        Assert.Equal(hero.HeroFuelPointFull, hero.HeroFuelPointRef, 1);
    }

    [Fact]
    public void AnAssistJoinsTheHeroShootsHomingShotsAtAnEnemyAndBreaksUpAfterTwoHits()
    {
        HeroControl hero = Game.Run();
        // A drone beside the hero. After a second it is on layer 18 and keeps its offset to the
        // hero within 0.3 units.
        GameObject drone = Game.Pool.AssistDrone.Spawn(hero.transform.position + new Vector3(1.5f, 0.2f, 0), Quaternion.identity);
        Game.Do("wait 1");
        Assert.Equal(18, drone.layer);
        Vector3 offset = drone.transform.position - hero.transform.position;
        Game.Do("wait 1");
        Assert.Equal(offset, drone.transform.position - hero.transform.position, new VectorNear(0.3f));

        Game.Pool.EnemyHuman.Spawn(hero.transform.position + new Vector3(6, 0, 0), Quaternion.identity);
        TwoDHomingMissiles.FollowFireController shot = null;
        // Polls every 0.1 s for up to 10 s for the drone's first shot. If none comes, shot stays
        // null and the next line throws.
        for (int i = 0; i < 100 && shot == null; i++)
        {
            Game.Do("wait 0.1");
            shot = Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name == "Assist Drone Fire(Clone)")
                ?.GetComponent<TwoDHomingMissiles.FollowFireController>();
        }
        Assert.Equal("Enemy", shot.target.tag);
        float distance = Vector3.Distance(shot.transform.position, shot.target.transform.position);
        Game.Do("wait 0.2");
        // The shot targets the enemy and closes on it over 0.2 s.
        Assert.True(Vector3.Distance(shot.transform.position, shot.target.transform.position) < distance);

        for (int hit = 0; hit < 2; hit++)
        {
            Game.Pool.EnemyFire.Spawn(drone.transform.position, Quaternion.identity);
            Game.Do("wait 0.2");
        }
        // Two enemy shots break the drone up, but it is still active straight after. Within a
        // second it goes inactive and four Assist Body pieces appear.
        Assert.True(drone.activeSelf);
        List<string> pieces = Spawned("wait 1");
        Assert.False(drone.activeSelf);
        Assert.Equal(4, pieces.Count(n => n.StartsWith("Assist Body")));
    }

    /// <summary>An assist spawned beside the hero, which he picks up within a second.</summary>
    static GameObject Assist(HeroControl hero, string kind) =>
        Prefab(kind).Spawn(hero.transform.position + new Vector3(1.5f, 0.2f, 0), Quaternion.identity);

    [Theory]
    [InlineData("AssistDrone")]
    [InlineData("AssistLaser")]
    [InlineData("AssistPlane")]
    public void AnAssistHitWhileBreakingUpIsReusedWholeFromThePool(string kind)
    {
        HeroControl hero = Game.Run();
        GameObject assist = Assist(hero, kind);
        // The second hit starts the one-second break-up at about 0.2 s into the loop, so it ends
        // by 1.2 s. The loop and the 0.7 s wait reach 1.3 s, when the assist has been recycled.
        Game.Do("wait 1");
        // The second hit breaks it up; the third lands during its one-second break-up.
        for (int hit = 0; hit < 3; hit++)
        {
            Game.Pool.EnemyFire.Spawn(assist.transform.position, Quaternion.identity);
            Game.Do("wait 0.2");
        }
        Game.Do("wait 0.7");
        Assert.False(assist.activeSelf);

        // The reused assist must come back whole: white, not tinted, and still active 0.3 s later
        // instead of breaking up on a leftover hit.
        Assert.Same(assist, Prefab(kind).Spawn(hero.transform.position + new Vector3(4, 1, 0), Quaternion.identity));
        Assert.Equal(Color.white, assist.GetComponent<SpriteRenderer>().color);
        Game.Do("wait 0.3");
        Assert.True(assist.activeSelf);
    }

    [Theory]
    [InlineData("AssistDrone")]
    [InlineData("AssistLaser")]
    [InlineData("AssistPlane")]
    public void AnAssistBreakingUpLeavesAnotherAssistsChargeAlone(string kind)
    {
        HeroControl hero = Game.Run();
        GameObject first = Assist(hero, kind), second = Assist(hero, kind);
        Game.Do("wait 1");
        // Enemy life 1000 keeps the target alive throughout. Frames are stepped one by one, up to
        // 900, until the first assist shows an active Blue Charge child.
        Game.Pool.EnemyHuman.Spawn(hero.transform.position + new Vector3(6, 0, 0), Quaternion.identity).GetComponent<EnemyHuman>().enemyLife = 1000;
        bool Charging() => first.transform.Cast<Transform>().Any(c => c.gameObject.activeSelf && c.name.StartsWith("Blue Charge"));
        for (int i = 0; i < 900 && !Charging(); i++) Engine.Frame();
        Assert.True(Charging());

        // The second one's last hit, while the first charges.
        MonoBehaviour other = second.GetComponents<MonoBehaviour>().First(m => m.GetType().Name.StartsWith("PowerUp"));
        other.GetType().GetField("assistLife").SetValue(other, 0f);
        second.SendMessage("EnemyHealth");

        // The first finishes its charge and charges again later.
        int charges = 0;
        // was starts at 1 because the first is charging. A rise from 0 to 1 counts only once that
        // charge has ended and a new one begins, and the loop stops at the first such rise.
        for (int i = 0, was = 1; i < 900 && charges == 0; i++)
        {
            Engine.Frame();
            int now = Charging() ? 1 : 0;
            if (now > was) charges++;
            was = now;
        }
        Assert.Equal(1, charges);
    }

    [Fact]
    public void AssistsTakeSlotsOneToNineThenZeroAndShareTheLastWhenAllAreTaken()
    {
        HeroControl hero = Game.Run();
        Vector3[] slots = hero.AssistPos;
        int[] order = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0 };
        // The Select is lazy, so Assert.Equal calls AssistCheck eleven times in order while
        // comparing. The ninth call onward shows that after slot 9 comes 0, and 0 again once all
        // slots are taken.
        Assert.Equal(order.Select(i => slots[i]), order.Select(_ => hero.AssistCheck()));
    }

    [Fact]
    public void APlatformFallingOntoTheHeroBreaks()
    {
        HeroControl hero = Game.Run();
        // A platform 1 unit ahead and 2.2 above the hero falls onto him within 0.5 s, explodes and
        // is recycled.
        Platform falling = Game.Pool.GroundMid.Spawn(hero.transform.position + new Vector3(1f, 2.2f, 0), Quaternion.identity)
            .GetComponent<Platform>();

        Assert.Contains("Green Explosion(Clone)", Spawned("wait 0.5"));
        Assert.False(falling.gameObject.activeSelf);
    }

    /// <summary>
    /// Treats two vectors as equal when they are within the tolerance.
    /// </summary>
    class VectorNear : IEqualityComparer<Vector3>
    {
        readonly float tolerance;
        public VectorNear(float tolerance) => this.tolerance = tolerance;
        public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= tolerance;
        /// <summary>
        /// Closeness is not transitive, so only a constant hash is consistent with Equals here.
        /// </summary>
        public int GetHashCode(Vector3 v) => 0;
    }
}
