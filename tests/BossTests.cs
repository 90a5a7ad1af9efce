/*
 * Drives the boss fight and the spawner's traps by starting a run with Game.Run, playing it
 * forward with Game.Do steps such as "wait 0.5", "swipe up" and "tap", then reading scene objects
 * and script fields back. A boss comes either straight from the spawner's boss prefab (Boss) or
 * from a run left to reach the mark on its own (Fight). A part's life is read by reflection from a
 * public field named enemyLife, so any part script with that field can be checked. Many tests end
 * an object, spawn its prefab again, assert the pool hands back the same instance, and then check
 * that its state was reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boss fight at the 1000 m mark, and the traps the spawner lays.</summary>
public class BossTests
{
    /// <summary>
    /// Each read calls Game.Find again, so after every Game.Run these properties reach the objects
    /// of the new run, not those of an earlier one.
    /// </summary>
    static PlatformSpawner Spawner => Game.Find<PlatformSpawner>("Platform Spawner");
    static CameraView View => Game.Find<CameraView>("Main Camera");
    static HeroControl Hero => Game.Find<HeroControl>("Hero");
    static string Metres => Game.Find<Text>("Canvas/Game Time").text;
    static RectTransform Bar => Game.Find<RectTransform>("Canvas/Boss Health");

    /// <summary>A boss put into the run, built from its parts (with the body asked for, if any).</summary>
    static BossParent Boss(bool? rectangle = null)
    {
        // Started before the seed search, so that nothing the run does between the reseed and the
        // spawn draws from the generator.
        Game.Run();
        // The body is the boss's first pick of 100, the first half the rectangle: a seed that gives it.
        for (int seed = 1; rectangle != null; seed++)
        {
            UnityEngine.Random.InitState(seed);
            // Read as (draw < 50) != rectangle. For example, if seed 1 draws 30 and a rectangle is
            // wanted, true != true is false, so the loop goes on to the reseed and stops. If
            // rectangle is null, the loop body never runs and the seed is left alone.
            if (UnityEngine.Random.Range(0, 100) < 50 != rectangle) continue;
            // The probe in the line above used up the value the boss must draw first, so the same
            // seed is set again to bring that value back.
            UnityEngine.Random.InitState(seed);
            break;
        }
        GameObject prefab = Spawner.Boss;
        // Spawned at a fixed world point, not relative to the hero. The 0.1 s wait plays frames
        // before callers read its children.
        BossParent boss = prefab.Spawn(new Vector3(8, 6, -0.3f), Quaternion.identity).GetComponent<BossParent>();
        Game.Do("wait 0.1");
        return boss;
    }

    /// <summary>A run set just short of the 975 m mark, played until the spawner brings the boss.</summary>
    static BossParent Fight()
    {
        Game.Run();
        // One metre short of the mark. Up to 30 steps of 0.5 s (15 s of play) are polled for any
        // object that has a BossParent. If none appears, the test fails with the shown distance.
        Spawner.GameTime = 974;
        for (int i = 0; i < 30; i++)
        {
            Game.Do("wait 0.5");
            BossParent boss = Engine.Objects().Select(g => g.GetComponent<BossParent>()).FirstOrDefault(b => b != null);
            if (boss != null) return boss;
        }
        throw new Exception("no boss at " + Metres);
    }

    /// <summary>
    /// Children in sibling order. Tests index this list as body (0), two sides (1, 2) and outer
    /// part (3), the layout the mark test asserts.
    /// </summary>
    static List<Transform> Parts(BossParent boss) =>
        Enumerable.Range(0, boss.transform.childCount).Select(boss.transform.GetChild).ToList();

    /// <summary>The part's own script, the one that keeps its life.</summary>
    static MonoBehaviour Script(Component part) =>
        part.GetComponents<MonoBehaviour>().First(b => b.GetType().GetField("enemyLife") != null);

    /// <summary>
    /// Type.GetField(string) finds only public fields. The cast fails unless enemyLife is a float.
    /// </summary>
    static float Life(Component part) => (float)Script(part).GetType().GetField("enemyLife").GetValue(Script(part));

    /// <summary>A basic hero shot fired from just in front of the target.</summary>
    static void Shoot(Transform target)
    {
        Game.Pool.HeroFireBasic.Spawn(target.position + Vector3.left * 0.6f, Quaternion.identity);
        Game.Do("wait 0.05");
    }

    /// <summary>Hero shots at the target until it leaves the scene (at most 40).</summary>
    static void ShootDown(Transform target)
    {
        // Stops at the first shot that leaves the target inactive. If 40 shots are not enough, the
        // assertion fails.
        for (int i = 0; i < 40 && target.gameObject.activeInHierarchy; i++) Shoot(target);
        Assert.False(target.gameObject.activeInHierarchy);
    }

    /// <summary>The active instances of a prefab.</summary>
    static int Active(GameObject prefab) => Engine.Objects().Count(g => g.name == prefab.name + "(Clone)" && g.activeInHierarchy);

    /// <summary>An outer part from its pool, orbiting a holder high above the run.</summary>
    static GameObject Orbit(GameObject prefab)
    {
        // A bare object 8 units ahead of the hero and 12 high. Parenting keeps the part's world
        // position, so it starts at the holder's own point.
        Transform holder = new GameObject("Holder").transform;
        holder.position = new Vector3(Hero.transform.position.x + 8, 12, -0.3f);
        GameObject part = prefab.Spawn(holder.position, Quaternion.identity);
        part.transform.SetParent(holder);
        return part;
    }

    /// <summary>An outer part in a run, shot down to its low health (4): it smokes, falls, leaves its layer.</summary>
    static GameObject Weakened(GameObject prefab)
    {
        Game.Run();
        GameObject part = Orbit(prefab);
        Game.Do("wait 3.2");
        // Shots stop once life is 4 or less, so the part is left alive at its low health rather
        // than killed (at most 40 shots).
        for (int i = 0; i < 40 && Life(part.transform) > 4; i++) Shoot(part.transform);
        Assert.Equal(0, part.layer);
        return part;
    }

    [Fact]
    public void ADeadSidePartLeavesTheBossWithinHalfASecond()
    {
        BossParent boss = Boss();
        int parts = boss.transform.childCount;
        // GetComponentsInChildren also returns the boss's own scripts; First takes whichever side
        // part comes first, laser or turret.
        MonoBehaviour side = boss.GetComponentsInChildren<MonoBehaviour>()
            .First(b => b is BossSideLaser || b is BossSideTurret);

        // The kill is called directly, not dealt by shots, so only the detach timing is under
        // test.
        side.GetComponent<BossCommonTrigger>().KillThis();
        Game.Do("wait 0.5");

        Assert.NotSame(boss.transform, side.transform.parent);
        Assert.False(side.gameObject.activeInHierarchy);
        Assert.Equal(parts - 1, boss.transform.childCount);
    }

    [Fact]
    public void AtTheMarkTheSpawnerLaysBossGroundBringsTheBarAndTheBossIsBuiltFromItsParts()
    {
        BossParent boss = Fight();

        // Although the run was set to 974, the distance text stands at 1000m while the fight is
        // on.
        Assert.Equal("1000m", Metres);
        // The bar's position during the fight. After the fight the test expects (1050, 1000).
        Assert.Equal(new Vector2(1050, -320), Bar.anchoredPosition);
        List<Transform> parts = Parts(boss);
        Assert.Equal(4, parts.Count);
        Assert.True(parts[0].GetComponent<BossBodyCee>() != null || parts[0].GetComponent<BossBodyRectangle>() != null);
        foreach (Transform side in parts.Skip(1).Take(2))
            Assert.True(side.GetComponent<BossSideLaser>() != null || side.GetComponent<BossSideTurret>() != null);
        Assert.True(parts[3].GetComponent<BossOuterStone>() != null || parts[3].GetComponent<BossOuterDropper>() != null);
        Assert.True(View.IsFightingBoss);
        // The gap during the fight. Once the fight ends it returns to 2.
        Assert.Equal(1.5f, View.CamHeroGap);

        Game.Do("wait 1");
        Assert.Equal("1000m", Metres);
        // Ahead of the camera lies only boss ground: columns 1 to 3 high, no foes.
        float ahead = View.transform.position.x + 4;
        // Ground pieces are told apart only by their name, "Ground T" plus "(Clone)". Only pieces
        // whose x lies more than 4 beyond the camera are checked.
        GameObject[] ground = Engine.Objects().Where(g => g.name.StartsWith("Ground T") && g.name.EndsWith("(Clone)") && g.transform.position.x > ahead).ToArray();
        Assert.NotEmpty(ground);
        Assert.All(ground, g => Assert.Contains(g.name, new[] { "Ground T1(Clone)", "Ground T2(Clone)", "Ground T3(Clone)" }));
        // Enemy-tagged objects ahead are allowed only when they are children of the boss itself.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Enemy"), g => g.transform.position.x > ahead && g.transform.parent != boss.transform);
    }

    [Fact]
    public void ThePartsFadeInThenAttackAndTheirShotsHurtTheHero()
    {
        BossParent boss = Fight();
        List<Transform> parts = Parts(boss);
        // Colliders start disabled and are expected enabled after 3 s, so shots can't touch the
        // parts while they fade in.
        Assert.All(parts, p => Assert.False(p.GetComponent<BoxCollider>().enabled));
        Game.Do("wait 3");
        Assert.All(parts, p => Assert.True(p.GetComponent<BoxCollider>().enabled));

        float life = Hero.HeroHealthPointRef;
        // The hero jumps the boss ground's steps as a player does.
        for (int i = 0; i < 30 && Hero.HeroHealthPointRef == life; i++) Game.Do("swipe up", "wait 0.5");
        Assert.True(Hero.HeroHealthPointRef < life);
        Assert.True(boss.gameObject.activeInHierarchy);
    }

    [Fact]
    public void HeroFireKillsThePartsAndTheBodyEndsTheFightWithLoot()
    {
        BossParent boss = Fight();
        Game.Do("wait 3");
        List<Transform> parts = Parts(boss);
        Transform body = parts[0];
        foreach (Transform part in parts)
        {
            float life = Life(part);
            // One shot each, so every part, body included, must take damage from a basic hero
            // shot. The part name labels any failure.
            Shoot(part);
            Assert.True(Life(part) < life, part.name);
        }
        Game.Do("wait 1");
        // Full life is taken as 20, so bar = 0.0305 × life − 0.91. At 20 it gives −0.30, at 10 it
        // gives −0.605, and at 0 it gives −0.91. It is compared with the z of the bar material's
        // _Coord vector to 2 decimal places.
        float fullLife = 20, bar = -1f * (-.61f / fullLife) * Life(body) - .91f;
        Assert.Equal(bar, Bar.GetComponent<Image>().material.GetVector("_Coord").z, 2);

        ShootDown(parts[1]);
        // Losing one side leaves body, other side and outer part as 3 children.
        Assert.Equal(3, boss.transform.childCount);
        for (int i = 0; i < 40 && Life(body) > 0; i++) Shoot(body);
        // Killing the body also ends the remaining side and outer part.
        Assert.False(parts[2].gameObject.activeInHierarchy);
        Assert.False(parts[3].gameObject.activeInHierarchy);

        // Timeline after the body dies: a big gold coin is active by 3.4 s, the boss is gone by
        // 4.9 s with the camera gap back to 2 and the bar moved, and by 7.4 s the fight flag is
        // off.
        Game.Do("wait 3.4");
        Assert.Contains(Engine.Objects(), g => g.name == "Gold Coin Big(Clone)" && g.activeInHierarchy);
        Game.Do("wait 1.5");
        Assert.False(boss.gameObject.activeInHierarchy);
        Assert.Equal(2f, View.CamHeroGap);
        Assert.Equal(new Vector2(1050, 1000), Bar.anchoredPosition);
        Game.Do("wait 2.5");
        Assert.False(View.IsFightingBoss);
        // Past the mark, and counted again (to the hundredth, as the run counts).
        Assert.Matches(@"^10\d\d\.\d\dm$", Metres);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheFightEndsOnlyWhenEveryPartHasLeftTheBoss(bool aPartStays)
    {
        BossParent boss = Fight();
        Game.Do("wait 3");
        // An extra plain child keeps the boss from counting as empty. The camera gap still returns
        // to 2 in both cases, but the boss stays active and the distance stays at 1000m.
        if (aPartStays) new GameObject("Stuck Part").transform.SetParent(boss.transform);
        Transform body = Parts(boss)[0];
        for (int i = 0; i < 40 && Life(body) > 0; i++) Shoot(body);

        Game.Do("wait 8");
        Assert.Equal(2f, View.CamHeroGap);
        Assert.Equal(aPartStays, boss.gameObject.activeInHierarchy);
        Assert.Equal(aPartStays, Metres == "1000m");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABossBodyBackFromThePoolFloatsOnItsLayer(bool rectangle)
    {
        Transform body = Parts(Boss(rectangle))[0];
        Game.Do("wait 3");
        // Up to 60 shots. The layer-0 check right after shows the dying body has left its layer.
        for (int i = 0; i < 60 && Life(body) > 0; i++) Shoot(body);
        Assert.Equal(0, body.gameObject.layer);
        Game.Do("wait 3.5");
        Assert.False(body.gameObject.activeInHierarchy);

        // Spawned from the body's own pool; Same proves the pool reused it. Gravity off and layer
        // 13 show it was reset from its falling state.
        GameObject again = (rectangle ? Game.Pool.BossBodyRectangle : Game.Pool.BossBodyCee).Spawn(Vector3.up * 12, Quaternion.identity);
        Assert.Same(body.gameObject, again);
        Assert.False(again.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(13, again.layer);
    }

    /// <summary>A pool of a test boss: a trigger box with the script and the prefabs it spawns.</summary>
    static GameObject TestBoss(Type script)
    {
        // Built by a factory that Engine.Prefab is given. GetField(...)?.SetValue sets a field
        // only when the script has it, so either test script can be used.
        GameObject prefab = Engine.Prefab(() =>
        {
            GameObject g = new GameObject("Test Boss");
            g.AddComponent<SpriteRenderer>();
            g.AddComponent<Rigidbody>().isKinematic = true;
            g.AddComponent<BoxCollider>().isTrigger = true;
            Component b = g.AddComponent(script);
            foreach (var (field, value) in new[] { ("SmokeFX", Game.Pool.SmokeFX), ("ExplosionFlash", Game.Pool.ExplosionFlash),
                ("ExplosionBurst", Game.Pool.BurstSpark), ("GoldCoin", Game.Pool.GoldCoin) })
                script.GetField(field)?.SetValue(b, value);
            script.GetField("values")?.SetValue(b, new List<ShaderValue>());
            return g;
        });
        // A pool of one, so a spawn after the boss is recycled must return that same instance.
        prefab.CreatePool(1);
        return prefab;
    }

    [Theory]
    [InlineData(typeof(TestScript))]
    [InlineData(typeof(TestScript2))]
    public void ATestBossTakesItsDamageFromHeroShots(Type script)
    {
        Game.Run();
        // Placed 6 ahead of the hero and 12 high. The 3.1 s wait passes before the hit.
        GameObject boss = TestBoss(script).Spawn(new Vector3(Hero.transform.position.x + 6, 12, -0.3f), Quaternion.identity);
        Game.Do("wait 3.1");
        Hit("BulletHero3.0", boss.transform.position);
        // Implies a starting life of 10 and a BulletHero3.0 hit taking 3 × HeroAttack. With attack
        // 1, life goes from 10 to 7. Checked to 3 decimals.
        Assert.Equal(10 - 3 * Game.Find<GameData>("GameManager").HeroAttack, Life(boss.transform), 3);
    }

    [Fact]
    public void ATestBossBackFromThePoolFloatsOnItsLayer()
    {
        Game.Run();
        GameObject prefab = TestBoss(typeof(TestScript2)), boss = prefab.Spawn(Vector3.up * 12, Quaternion.identity);
        Game.Do("wait 3.1");
        // Down through its low health (3) to its end.
        for (int i = 0; i < 20 && boss.activeInHierarchy; i++) Hit("BulletHero3.0", boss.transform.position);
        Assert.False(boss.activeInHierarchy);

        Assert.Same(boss, prefab.Spawn(Vector3.up * 12, Quaternion.identity));
        Assert.False(boss.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(13, boss.layer);
    }

    [Fact]
    public void ARectangleBodyKilledWhileAimingFiresNoBeamAsItDies()
    {
        BossBodyRectangle body = Parts(Boss(true))[0].GetComponent<BossBodyRectangle>();
        Game.Do("wait 3");
        // Its aim line rides on it beside its smoke.
        for (int i = 0; i < 500 && body.transform.childCount < 2; i++) Game.Do("wait 0.02");
        Assert.Equal(2, body.transform.childCount);
        // Life is zeroed and the health check called directly, so death lands during the aim
        // instead of after a shot.
        body.enemyLife = 0;
        body.EnemyHealth();

        // Until it is recycled, 3.3 s on, no beam joins it.
        string beam = body.Laser.name + "(Clone)";
        // 65 steps of 0.05 s span 3.25 s. A beam child is looked for by its clone name at every
        // step.
        for (int i = 0; i < 65; i++)
        {
            Game.Do("wait 0.05");
            Assert.DoesNotContain(Enumerable.Range(0, body.transform.childCount), c => body.transform.GetChild(c).name == beam);
        }
    }

    [Fact]
    public void AStoneThatDiesMidAttackComesBackFromThePoolClean()
    {
        GameObject stone = Weakened(Game.Pool.BossOutStone);
        // Its charge and its beam ride on it beside its smoke.
        for (int i = 0; i < 300 && stone.transform.childCount < 3; i++) Game.Do("wait 0.02");
        Assert.Equal(3, stone.transform.childCount);
        stone.GetComponent<BossCommonTrigger>().KillThis();
        // Checked with no wait: killing the stone drops every child at once.
        Assert.Equal(0, stone.transform.childCount);

        // Orbit spawns from the same pool; the instance must be the one just killed.
        Assert.Same(stone, Orbit(Game.Pool.BossOutStone));
        // Only the smoke child again, so no charge or beam came back with it.
        Assert.Equal(1, stone.transform.childCount);
        Assert.False(stone.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(13, stone.layer);
    }

    [Fact]
    public void ADropperBackFromThePoolWaitsItsThreeSecondsAndFloats()
    {
        GameObject dropper = Weakened(Game.Pool.BossOutDropper);
        dropper.GetComponent<BossCommonTrigger>().KillThis();

        Assert.Same(dropper, Orbit(Game.Pool.BossOutDropper));
        Assert.False(dropper.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(13, dropper.layer);
        // It passes the bottom of its orbit at 2.5 s unarmed, and drops its shot at the next pass.
        Game.Do("wait 2.9");
        Assert.Equal(0, Active(Game.Pool.DropperFire));
        Game.Do("wait 3.6");
        Assert.Equal(1, Active(Game.Pool.DropperFire));
    }

    [Fact]
    public void AShotDownDropperShotExplodesOnceAndItsReuseSweepsOnItsOwnClock()
    {
        Game.Run();
        Vector3 high = new Vector3(Hero.transform.position.x + 6, 12, -0.3f);
        GameObject shot = Game.Pool.DropperFire.Spawn(high, Quaternion.identity);
        GameObject blast = shot.GetComponent<BossDropperFire>().Particle;
        Game.Do("wait 0.3");
        // Blasts are counted before the shot, so ones already active don't affect the check of one
        // more.
        int blasts = Active(blast);
        Shoot(shot.transform);
        Assert.False(shot.activeInHierarchy);
        Assert.Equal(blasts + 1, Active(blast));

        // Reused at once, it lives its own 1.5 s.
        Assert.Same(shot, Game.Pool.DropperFire.Spawn(high, Quaternion.identity));
        Game.Do("wait 1.3");
        Assert.True(shot.activeInHierarchy);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void AKilledLaserEmitterDropsTheBeamAndTheOtherEmitterFalls(int killed)
    {
        Game.Run();
        LaserBarrier barrier = Spawner.LaserBarrier.Spawn(new Vector3(Hero.transform.position.x + 5, 6, -0.3f), Quaternion.identity)
            .GetComponent<LaserBarrier>();
        barrier.SpawnBarrierChild(1, 4);
        // Which emitter dies comes from the test data (0 or 1). The other one must keep its parent
        // and fall.
        Transform dead = barrier.transform.GetChild(killed), other = barrier.transform.GetChild(1 - killed);
        Assert.True(barrier.laserRef.activeInHierarchy);

        ShootDown(dead);
        Assert.False(barrier.laserRef.activeInHierarchy);
        Assert.Same(barrier.transform, other.parent);
        // The survivor is left with 0.5 life, so the single shot that follows ends it.
        Assert.Equal(0.5f, other.GetComponent<LaserBarrierChild>().enemyLife);
        Rigidbody fall = other.GetComponent<Rigidbody>();
        Assert.True(fall.useGravity && !fall.isKinematic);
        Shoot(other);
        Assert.False(other.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ABarrierThatLostItsBeamLeavesTheNextBarriersReusedBeamAlone()
    {
        Game.Run();
        float x = Hero.transform.position.x;
        LaserBarrier first = Spawner.LaserBarrier.Spawn(new Vector3(x + 5, 6, -0.3f), Quaternion.identity).GetComponent<LaserBarrier>();
        first.SpawnBarrierChild(1, 4);
        ShootDown(first.transform.GetChild(0));
        LaserBarrier next = Spawner.LaserBarrier.Spawn(new Vector3(x + 12, 6, -0.3f), Quaternion.identity).GetComponent<LaserBarrier>();
        next.SpawnBarrierChild(1, 4);
        // Both barriers hold the same beam object, which the pool reused for the second.
        Assert.Same(first.laserRef, next.laserRef);

        // The first scrolls off the screen, and its 2 s check clears it away.
        first.transform.position = View.transform.position + Vector3.left * 20;
        Game.Do("wait 2.1");
        Assert.False(first.gameObject.activeInHierarchy);
        Assert.True(next.laserRef.activeInHierarchy);
    }

    /// <summary>What a hit of each tag takes from a trap: times the hero's attack, plus a flat amount.</summary>
    [Theory]
    [InlineData("BulletHero1.0", 1, 0)]
    [InlineData("BulletHero1.5", 1.5f, 0)]
    [InlineData("BulletHero2.0", 2, 0)]
    [InlineData("BulletHero2.5", 2.5f, 0)]
    [InlineData("BulletHero3.0", 3, 0)]
    [InlineData("BulletFollow", 0, 1)]
    [InlineData("BulletCommon", 0, 1)]
    [InlineData("BulletEnemy", 0, 1)]
    [InlineData("BulletDash", 0, 10)]
    public void ATrapTakesItsDamageByTheTagOfWhatHitsIt(string tag, float timesAttack, float flat)
    {
        Game.Run();
        GameObject trap = Spawner.NeedleTrap.Spawn(new Vector3(Hero.transform.position.x + 6, 5, -0.3f), Quaternion.identity);
        NeedleTrap needle = trap.GetComponentInChildren<NeedleTrap>();
        float life = needle.platformLife;

        // On the body, below its needle's tip (the tip's hits count for the body too).
        Hit(tag, needle.transform.position + Vector3.down * 0.65f);

        float attack = Game.Find<GameData>("GameManager").HeroAttack;
        // Expected loss is timesAttack × HeroAttack + flat. BulletDash takes a flat 10.
        // BulletHero2.5 with attack 2 takes 5. Checked to 3 decimals.
        Assert.Equal(life - timesAttack * attack - flat, needle.platformLife, 3);
    }

    /// <summary>A small thing of the tag at that point for a tenth of a second.</summary>
    static void Hit(string tag, Vector3 at)
    {
        GameObject hit = new GameObject("Hit");
        // The tag alone decides the damage. The kinematic body and trigger box let it register
        // overlaps where it is placed.
        hit.tag = tag;
        hit.AddComponent<BoxCollider>().isTrigger = true;
        hit.AddComponent<Rigidbody>().isKinematic = true;
        hit.GetComponent<BoxCollider>().size = Vector3.one * 0.1f;
        hit.transform.position = at;
        Game.Do("wait 0.1");
        UnityEngine.Object.Destroy(hit);
    }

    /// <summary>
    /// Funcs, so that each prefab is read from the spawner of the run Lay has just started.
    /// </summary>
    static readonly Dictionary<string, Func<GameObject>> traps = new Dictionary<string, Func<GameObject>>
    {
        ["NeedleTrap"] = () => Spawner.NeedleTrap,
        ["CannonTrap"] = () => Spawner.CannonTrap,
        ["FireTrap"] = () => Spawner.FireTrap,
        ["Meteor"] = () => Spawner.Meteor,
        ["BombCrate"] = () => Game.Pool.BombCrate,
        ["BombDrop"] = () => Game.Pool.BombDrop,
        ["LaserBarrier"] = () => Spawner.LaserBarrier,
    };

    /// <summary>A trap laid ahead of the hero, as the spawner lays it on the starting ground (4 high).</summary>
    static GameObject Lay(string key, float ahead, float y)
    {
        Game.Run();
        GameObject trap = traps[key]().Spawn(new Vector3(Hero.transform.position.x + ahead, y, -0.3f), Quaternion.identity);
        // Only bomb drops have this script, so the null-conditional call leaves other traps
        // untouched.
        trap.GetComponent<BombDrop>()?.DropObject();
        // Upright, from the ground (the spawner's other way is across, above the ground).
        trap.GetComponent<LaserBarrier>()?.SpawnBarrierChild(2, 4);
        return trap;
    }

    [Theory]
    [InlineData("NeedleTrap", 6, 5)]
    [InlineData("FireTrap", 8, 5)]
    [InlineData("BombDrop", 1.5f, 7)]
    [InlineData("Meteor", 3, 9)]
    [InlineData("LaserBarrier", 4, 4)]
    public void ATrapHurtsTheHeroWhoRunsIntoIt(string key, float ahead, float y)
    {
        Lay(key, ahead, y);
        float life = Hero.HeroHealthPointRef;
        // Stopped by the barrier's lower emitter, he jumps into its beam.
        for (int i = 0; i < 8 && Hero.HeroHealthPointRef == life; i++) Game.Do("wait 0.5", key == "LaserBarrier" ? "swipe up" : "wait 0");
        Assert.True(Hero.HeroHealthPointRef < life);
    }

    [Theory]
    [InlineData("NeedleTrap", 5)]
    [InlineData("CannonTrap", 5)]
    [InlineData("FireTrap", 5)]
    [InlineData("BombCrate", 4)]
    [InlineData("BombDrop", 4.3f)]
    [InlineData("Meteor", 4.5f)]
    public void HeroFireBreaksATrap(string key, float y)
    {
        GameObject trap = Lay(key, 4, y);
        // At most 10 taps, each followed by 0.15 s of play, stopping as soon as the trap is gone.
        for (int i = 0; i < 10 && trap.activeInHierarchy; i++) Game.Do("tap", "wait 0.15");
        Assert.False(trap.activeInHierarchy);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AFireTrapsGunStopsShakingWhenTheTrapLeaves(bool firedUp)
    {
        GameObject trap = Lay("FireTrap", 8, 5);
        Transform gun = trap.transform.GetChild(0);
        // It fires left at the coming hero; once he is within 3 it puts that flame out and fires up.
        for (int i = 0; i < 100 && trap.transform.childCount < 3; i++) Game.Do("wait 0.05");
        Transform left = trap.transform.GetChild(2);
        // Only for firedUp: waits until the left flame is no longer under the trap.
        for (int i = 0; i < 100 && firedUp && left.parent == trap.transform; i++) Game.Do("wait 0.05");
        Game.Do("wait 0.6");

        if (firedUp) Hit("BulletDash", trap.GetComponentInChildren<FireTrap>().transform.position);
        else
        {
            trap.transform.position = View.transform.position + Vector3.left * 20;
            Game.Do("wait 2.1");
        }
        Assert.False(trap.activeInHierarchy);
        // The gun's local position is sampled after the trap has gone; 0.2 s later it must be
        // unchanged.
        Vector3 at = gun.localPosition;
        Game.Do("wait 0.2");
        Assert.Equal(at, gun.localPosition);
    }

    [Fact]
    public void AFireTrapBrokenByADashComesBackWithTheAtlasMaterial()
    {
        GameObject trap = Lay("FireTrap", 8, 5);
        FireTrap fire = trap.GetComponentInChildren<FireTrap>();
        Hit("BulletDash", fire.transform.position);
        Assert.False(trap.activeInHierarchy);

        Assert.Same(trap, Spawner.FireTrap.Spawn(trap.transform.position, Quaternion.identity));
        // The same material object, not just an equal one.
        Assert.Same(fire.AtlasMaterial, trap.transform.GetChild(0).GetComponent<SpriteRenderer>().material);
    }

    [Fact]
    public void AMeteorShotDownLeavesTheNextOneToFallAndHurt()
    {
        GameObject meteor = Lay("Meteor", 4, 4.5f);
        ShootDown(meteor.transform);

        // Its 5 s recycle runs out in the pool while the hero runs on, jumping the steps; the next
        // meteor is the same instance.
        for (int i = 0; i < 10; i++) Game.Do("wait 0.5", "swipe up");
        GameObject next = Spawner.Meteor.Spawn(new Vector3(Hero.transform.position.x + 3, 9, -0.3f), Quaternion.identity);
        Assert.Same(meteor, next);
        Game.Do("wait 0.1");
        Assert.True(next.activeInHierarchy);
        float life = Hero.HeroHealthPointRef;
        for (int i = 0; i < 8 && Hero.HeroHealthPointRef == life; i++) Game.Do("wait 0.5");
        // A hurt of exactly 2.
        Assert.Equal(life - 2, Hero.HeroHealthPointRef);
    }

    [Fact]
    public void AMeteorShotDownAndSoonReusedFallsItsWholeTime()
    {
        GameObject meteor = Lay("Meteor", 4, 4.5f);
        ShootDown(meteor.transform);
        Game.Do("wait 1");
        // Reused only 1 s after being shot down, and placed 2 behind the hero. It must still be
        // active 4.5 s later.
        Assert.Same(meteor, Spawner.Meteor.Spawn(new Vector3(Hero.transform.position.x - 2, 9, -0.3f), Quaternion.identity));
        Game.Do("wait 4.5");
        Assert.True(meteor.activeInHierarchy);
    }
}
