/*
 * Tests the enemies of a run by starting the game with Game.Run, spawning enemies from the
 * PlatformSpawner's prefab fields next to the hero, and then stepping frames or game scripts
 * through Game.Do and Engine.Frame. Hits are faked by Hit, which drops a tagged trigger onto an
 * enemy, and results are read from enemy life, hero health, active flags and counts of named
 * clones. Random.InitState seeds pick a spawn's random choices before it is placed. Every test
 * calls Game.Run before it spawns anything.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The enemies in the run: placed by the spawner, their shots, hero fire and contact, their drops.</summary>
public class EnemyTests
{
    /// <summary>
    /// Finds the spawner by name on every access rather than holding it, so each test reads the
    /// spawner of its own run.
    /// </summary>
    static PlatformSpawner Spawner => Game.Find<PlatformSpawner>("Platform Spawner");

    /// <summary>An enemy from the spawner's field at x ahead of the hero, facing him as the spawner places it.</summary>
    static GameObject Spawn(GameObject prefab, float ahead, float y) =>
        prefab.Spawn(new Vector3(GameObject.Find("Hero").transform.position.x + ahead, y, -0.3f), Quaternion.Euler(0, 180, 0));

    /// <summary>A shot with this tag meets the enemy: a small trigger on it, on the hero shots' layer, for two frames.</summary>
    static void Hit(GameObject enemy, string tag)
    {
        GameObject shot = new GameObject("Shot");
        shot.tag = tag;
        // Layer 11 is set before the collider exists, so the enemy's trigger handling sees a shot
        // on that layer.
        shot.layer = 11;
        // A kinematic Rigidbody lets the trigger raise contact messages while gravity and physics
        // never move the shot off the enemy.
        shot.AddComponent<Rigidbody>().isKinematic = true;
        BoxCollider box = shot.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * 0.2f;
        // The shot sits on the enemy's pivot, so the 0.2 unit box overlaps whichever collider the
        // enemy has there.
        shot.transform.position = enemy.transform.position;
        // About 0.03 seconds gives the physics step time to report the trigger before the shot
        // goes away.
        Game.Do("wait 0.03");
        // Object.Destroy only takes effect at the end of the frame, so the extra frame makes sure
        // the shot is gone before a following Hit places the next one.
        Object.Destroy(shot);
        Engine.Frame();
    }

    /// <summary>
    /// Matches the whole name, so pooled copies are counted by their "(Clone)" name.
    /// </summary>
    static int Count(string name) => Engine.Objects().Count(g => g.name == name);

    // ---- jobs -------------------------------------------------------------------------------

    [Fact]
    public void TheRunPlacesSoldiersOnTheGroundAheadAndNoneOfTheLaterKindsBeforeTheirDistance()
    {
        HeroControl hero = Game.Run();
        Game.Do("wait 6");
        // GameTime must still be under 100 after 6 seconds, so the absence of the later kinds
        // checked below is tested early in the run.
        Assert.True(Spawner.GameTime < 100);

        GameObject[] soldiers = Engine.Objects().Where(g => g.GetComponent<EnemyHuman>() || g.GetComponent<EnemyHumanUnarmed>()).ToArray();
        Assert.NotEmpty(soldiers);
        foreach (GameObject soldier in soldiers)
        {
            Assert.True(soldier.transform.position.x > hero.transform.position.x);
            // Casts at most 0.6 units down and only against layer 9 (mask 1 << 9 = 512), so each
            // soldier must stand just above ground.
            Assert.True(Physics.Raycast(soldier.transform.position, Vector3.down, out RaycastHit ground, 0.6f, 1 << 9), soldier.name);
            Assert.Equal("Platform", ground.collider.tag);
        }
        Assert.DoesNotContain(Engine.Objects(), g => g.GetComponent<EnemyHumanGrenadier>() || g.GetComponent<EnemyHumanWarrior>()
            || g.GetComponent<EnemyHumanSenior>() || g.GetComponent<EnemyDroneCarrier>() || g.GetComponent<EnemyFloat>());
    }

    [Fact]
    public void AFloatRisesWholeThroughTheGroundFromWhereTheSpawnerPutsIt()
    {
        Game.Run();
        Transform cam = GameObject.Find("Main Camera").transform;
        // Placed at y -1.5, one unit ahead of the camera, as the summary says the spawner puts it.
        EnemyFloat ship = Spawner.EnemyFloat.Spawn(new Vector3(cam.position.x + 1, -1.5f, -0.3f), Quaternion.identity).GetComponent<EnemyFloat>();
        Game.Do("wait 3.6");
        // Life is still exactly 20, so rising through the ground costs the float nothing.
        Assert.Equal(20f, ship.enemyLife);
        Assert.True(ship.transform.position.y > 4);
    }

    [Fact]
    public void AWarriorWhoSeesTheHeroOverOpenGroundChargesAndSlashes()
    {
        Game.Run();
        GameObject warrior = Spawn(Spawner.EnemyHumanWarrior, 5, 4.5f);
        Game.Do("wait 0.2");
        // A velocity of -3 on x, to three decimals, means the warrior charges left toward the hero
        // it was spawned facing.
        Assert.Equal(-3f, warrior.GetComponent<Rigidbody>().velocity.x, 3);
        // Waits up to 120 frames for the first slash, then expects exactly one.
        for (int i = 0; i < 120 && Count("Warrior Slash(Clone)") == 0; i++) Engine.Frame();
        Assert.Equal(1, Count("Warrior Slash(Clone)"));
    }

    /// <summary>A soldier's shot at the hero, fired as EnemyHuman fires it, 4 units ahead.</summary>
    static GameObject SoldiersShot(HeroControl hero) =>
        Spawner.EnemyHuman.GetComponent<EnemyHuman>().Fire1.Spawn(hero.transform.position + new Vector3(4 - 0.85f, -0.08f, -0.3f), Quaternion.Euler(0, 180, 0));

    [Fact]
    public void ASoldiersShotCostsTheHeroOneAndTheSeniorsMissileThreeButTheShieldReflectsShots()
    {
        HeroControl hero = Game.Run();
        // Health is read again before each hit, so each check measures only the damage of that one
        // hit.
        float health = hero.HeroHealthPointRef;
        GameObject shot = SoldiersShot(hero);
        Game.Do("wait 0.6");
        Assert.Equal(health - 1, hero.HeroHealthPointRef);
        // The shot is inactive rather than destroyed, so it has gone back to its pool.
        Assert.False(shot.activeSelf);

        Game.Do("wait 1");
        health = hero.HeroHealthPointRef;
        // The missile starts 3 units ahead of the hero and 2 units above him.
        GameObject missile = Spawner.EnemyHumanSenior.GetComponent<EnemyHumanSenior>().Missile
            .Spawn(hero.transform.position + new Vector3(3, 2, 0), Quaternion.identity);
        Game.Do("wait 2");
        Assert.Equal(health - 3, hero.HeroHealthPointRef);
        Assert.False(missile.activeSelf);

        health = hero.HeroHealthPointRef;
        shot = SoldiersShot(hero);
        // After holding for 0.9 seconds the shot has ended and health is unchanged, and a
        // HeroFireReflect exists in the scene.
        Game.Do("hold 0.9");
        Assert.False(shot.activeSelf);
        Assert.Equal(health, hero.HeroHealthPointRef);
        Assert.Contains(Engine.Objects(), g => g.GetComponent<HeroFireReflect>());
    }

    [Fact]
    public void TheSeniorsGroundFireLiesOnTheGroundUntilTheHeroRunsIntoIt()
    {
        HeroControl hero = Game.Run();
        float health = hero.HeroHealthPointRef;
        GameObject fire = Spawner.EnemyHumanSenior.GetComponent<EnemyHumanSenior>().GroundFire
            .Spawn(hero.transform.position + new Vector3(5, 1, 0), Quaternion.identity);
        // A push of -200 on x sends the fire, which starts 5 units ahead, back toward the hero.
        fire.GetComponent<Rigidbody>().AddForce(-200, 0, 0);
        Game.Do("wait 0.4");
        // Unity's equality makes a destroyed object equal null, so this checks that the fire still
        // exists.
        Assert.True(fire != null);
        // The fire rests 0.35 below the hero's height, checked to one decimal.
        Assert.Equal(hero.transform.position.y - 0.35f, fire.transform.position.y, 1);

        Game.Do("wait 1");
        // Unlike the pooled shots, the fire is destroyed once the hero runs into it.
        Assert.True(fire == null);
        Assert.Equal(health - 1, hero.HeroHealthPointRef);
    }

    [Fact]
    public void HeroShotsTakeHeroAttackEachAndKillASoldierIntoDebrisAndCoins()
    {
        HeroControl hero = Game.Run();
        GameObject enemy = Spawn(Spawner.EnemyHuman, 3, 4);
        EnemyHuman human = enemy.GetComponent<EnemyHuman>();
        float attack = Game.Find<GameData>("GameManager").HeroAttack;
        // Taps until the life leaves 1.5, for at most 60 taps, so the exact float comparison holds
        // until the first hit lands.
        for (int i = 0; i < 60 && human.enemyLife == 1.5f; i++) Game.Do("tap");
        // One hero shot takes exactly HeroAttack: with HeroAttack 1, the life goes from 1.5 to
        // 0.5.
        Assert.Equal(1.5f - attack, human.enemyLife);

        // Coins already on the ground are counted first, so only this kill's coins add to the
        // count.
        int coins = Count("Gold Coin(Clone)");
        for (int i = 0; i < 60 && enemy.activeSelf; i++) Game.Do("tap");
        Assert.Equal(coins + 3, Count("Gold Coin(Clone)"));
        Assert.NotEqual(0, Count("Enemy Human Head(Clone)"));
    }

    [Fact]
    public void ADroneLeftWithHalfALifeFallsSmokingAndBurstsOnTheGroundIntoItsCoins()
    {
        Game.Run();
        GameObject drone = Spawn(Spawner.EnemyDrone, 6, 8);
        EnemyDrone enemy = drone.GetComponent<EnemyDrone>();
        ParticleSystem smoke = drone.GetComponentInChildren<SmokeTrail>().GetComponent<ParticleSystem>();
        Hit(drone, "BulletCommon");
        Hit(drone, "BulletHero1.5");
        // A BulletCommon hit and then a BulletHero1.5 hit must leave the drone between 0.01 and
        // 0.5 life, alive but low.
        Assert.InRange(enemy.enemyLife, 0.01f, 0.5f);
        // The smoke is on as soon as the drone is low.
        Assert.True(smoke.enableEmission);

        float y = drone.transform.position.y;
        // Waits up to 300 frames for the fall to end in the burst.
        for (int i = 0; i < 300 && drone.activeSelf; i++) Engine.Frame();
        Assert.False(drone.activeSelf);
        // The drone must have dropped more than 2 units from where it was hit.
        Assert.True(drone.transform.position.y < y - 2);
        // Only coins within 2 units of the burst count.
        Assert.Equal(3, Engine.Objects().Count(g => g.name == "Gold Coin(Clone)" && Vector3.Distance(g.transform.position, drone.transform.position) < 2));
    }

    [Fact]
    public void ASeniorKilledWhileChargingStopsTheSmokeOfItsNextLife()
    {
        Game.Run();
        Game.Do("key l");
        GameObject senior = Spawn(Spawner.EnemyHumanSenior, 5, 6);
        // Waits up to 1200 frames until the senior has three children, the charging state the test
        // name refers to.
        for (int i = 0; i < 1200 && senior.transform.childCount < 3; i++) Engine.Frame();
        Assert.Equal(3, senior.transform.childCount);
        // Strong hero hits, up to 20 of them, until the senior is gone.
        for (int i = 0; i < 20 && senior.activeSelf; i++) Hit(senior, "BulletHero3.0");

        // The pool hands back the same object, so the second spawn is a second life of the senior
        // that just died.
        Assert.Same(senior, Spawn(Spawner.EnemyHumanSenior, 5, 6));
        // Single fails if the first life's smoke were still attached next to the new one.
        SmokeTrail smoke = senior.GetComponentsInChildren<SmokeTrail>().Single();
        // Errors are counted before the second life, so any error logged during it or its death
        // fails the test.
        int errors = Engine.Errors;
        Game.Do("wait 1.1");
        for (int i = 0; i < 20 && senior.activeSelf; i++) Hit(senior, "BulletCommon");
        Assert.Equal(errors, Engine.Errors);
        Assert.False(senior.activeSelf);
        // At death the smoke is no longer a child of the senior.
        Assert.NotSame(senior.transform, smoke.transform.parent);
    }

    [Fact]
    public void AnEnemyThatReachesTheHeroMakesHimSlashAndTakesThree()
    {
        HeroControl hero = Game.Run();
        HeroHands hands = hero.GetComponentInChildren<HeroHands>();
        // Spawned 0.8 units ahead, already in contact with the hero.
        EnemyHumanSenior senior = Spawn(Spawner.EnemyHumanSenior, 0.8f, 4).GetComponent<EnemyHumanSenior>();
        Game.Do("wait 0.05");

        Assert.Equal(7f, senior.enemyLife);
        Assert.Same(hands.handsPunch, hands.GetComponent<SpriteRenderer>().sprite);

        // The head takes its slash pose (its Animator is off) on each punch, and again after a hold.
        HeroHead head = hero.GetComponentInChildren<HeroHead>();
        SpriteRenderer face = head.GetComponent<SpriteRenderer>();
        Assert.Same(head.headPunch, face.sprite);
        // For each of "wait 0.5" and "hold 0.5", followed by a half-second wait, the head must
        // first be back at idle and then take the punch pose again when another senior reaches the
        // hero.
        foreach (string before in new[] { "wait 0.5", "hold 0.5" })
        {
            Game.Do(before, "wait 0.5");
            Assert.Same(head.headIdle, face.sprite);
            Spawn(Spawner.EnemyHumanSenior, 0.8f, 4);
            Game.Do("wait 0.05");
            Assert.Same(head.headPunch, face.sprite);
        }
    }

    /// <summary>One soldier starts to flee as it comes (seed 2) and stops its own wandering, not that of one
    /// further on that never flees (seed 0).</summary>
    [Theory]
    [InlineData("EnemyHuman")]
    [InlineData("EnemyHumanUnarmed")]
    public void ASoldierThatFleesLeavesTheOthersWandering(string kind)
    {
        Game.Run();
        // Reads the spawner's public prefab field named by kind through reflection.
        GameObject prefab = (GameObject)typeof(PlatformSpawner).GetField(kind).GetValue(Spawner);
        // Seed 0 is set just before the further soldier, 9 units ahead, is placed.
        Random.InitState(0);
        Rigidbody stayer = Spawn(prefab, 9, 4).GetComponent<Rigidbody>();
        // Seed 2 is set just before the nearer soldier, 3 units ahead, is placed.
        Random.InitState(2);
        Spawn(prefab, 3, 4);
        // Waits up to 150 frames for the further soldier to start moving.
        for (int i = 0; i < 150 && stayer.velocity.x == 0; i++) Engine.Frame();
        Assert.NotEqual(0f, stayer.velocity.x);
    }


    [Fact]
    public void ADashThatTakesTheSeniorsLastLifeKillsIt()
    {
        Game.Run();
        GameObject senior = Spawn(Spawner.EnemyHumanSenior, 6, 7);
        for (int i = 0; i < 5; i++) Hit(senior, "BulletCommon");
        // Five BulletCommon hits leave the senior at 5 life.
        Assert.Equal(5f, senior.GetComponent<EnemyHumanSenior>().enemyLife);
        // The dash hit then takes the rest, and the senior is gone 0.1 seconds later.
        Hit(senior, "BulletDash");
        Game.Do("wait 0.1");
        Assert.False(senior.activeSelf);
    }

    [Fact]
    public void ASeniorDrawsItsLaserBlade()
    {
        Game.Run();
        Game.Do("key l");
        GameObject senior = Spawn(Spawner.EnemyHumanSenior, 5, 6);
        // Waits up to 3600 frames for the blade, then expects exactly one.
        for (int i = 0; i < 3600 && Count("Laser Blade(Clone)") == 0; i++) Engine.Frame();
        Assert.Equal(1, Count("Laser Blade(Clone)"));
    }

    [Fact]
    public void ASeniorTouchedWhileChargingFiresNothing()
    {
        HeroControl hero = Game.Run();
        Game.Do("key l");
        GameObject senior = Spawn(Spawner.EnemyHumanSenior, 5, 6);
        // A child whose name contains "Charge Spark" marks the senior as charging.
        bool Charging() => senior.GetComponentsInChildren<Transform>().Any(t => t.name.Contains("Charge Spark"));
        int Shots() => Count("Enemy Missile(Clone)") + Count("Ground Fire(Clone)") + Count("Laser Blade(Clone)");
        for (int i = 0; i < 3600 && !Charging(); i++) Engine.Frame();
        Assert.True(Charging());
        int shots = Shots();
        // Moves the charging senior into contact, 0.8 units ahead of the hero.
        senior.transform.position = hero.transform.position + new Vector3(0.8f, 0, 0);
        Game.Do("wait 1");
        // Not one missile, ground fire or blade was added while it was touching the hero.
        Assert.Equal(shots, Shots());
        Assert.Equal(7f, senior.GetComponent<EnemyHumanSenior>().enemyLife);
    }

    /// <summary>
    /// The grenade prefab comes from the soldier prefab's EnemyHuman component.
    /// </summary>
    static GameObject Grenade => Spawner.EnemyHuman.GetComponent<EnemyHuman>().Grenade;

    [Fact]
    public void AGrenadeBurstByADashTakesItsBlastAlongAndLeavesTheNextGrenadeFlying()
    {
        HeroControl hero = Game.Run();
        Vector3 at = hero.transform.position + new Vector3(5, 3, 0);
        GameObject grenade = Grenade.Spawn(at, Quaternion.identity);
        Hit(grenade, "BulletDash");
        // The dash-burst grenade must be gone within 60 frames.
        for (int i = 0; i < 60 && grenade.activeSelf; i++) Engine.Frame();
        Assert.False(grenade.activeSelf);

        // The pool reuses the same grenade object for the next throw.
        Assert.Same(grenade, Grenade.Spawn(at + new Vector3(2, 1, 0), Quaternion.identity));
        Game.Do("wait 0.2");
        // The reused grenade is still flying 0.2 seconds later, so nothing left from the first
        // burst has ended it.
        Assert.True(grenade.activeSelf);
    }

    [Fact]
    public void AGrenadeFliesTheSameArcAtHalfTheFrameTime()
    {
        // Starts a new run for each time scale and measures the grenade's rise over the same
        // stretch of game time.
        float Rise(float timeScale)
        {
            HeroControl hero = Game.Run();
            Time.timeScale = timeScale;
            GameObject grenade = Grenade.Spawn(hero.transform.position + new Vector3(8, 6, 0), Quaternion.identity);
            float y = grenade.transform.position.y;
            // The wait is stretched by the time scale: at 0.5 it is "wait 1", which still covers
            // 0.5 seconds of game time.
            Game.Do("wait " + 0.5f / timeScale);
            return grenade.transform.position.y - y;
        }
        // The two rises must agree to one decimal.
        Assert.Equal(Rise(1), Rise(0.5f), 1);
    }

    [Fact]
    public void GroundFireRedLaserAndRayStopTheirLoopsWhenPutAway()
    {
        HeroControl hero = Game.Run();
        GameObject fire = Spawner.EnemyHumanSenior.GetComponent<EnemyHumanSenior>().GroundFire
            .Spawn(hero.transform.position + new Vector3(-3, 1, 0), Quaternion.identity);
        GameObject laser = Game.Pool.RedLaser.Spawn(hero.transform.position + new Vector3(3, 5, 0), Quaternion.identity);
        GameObject ray = Game.Pool.EnemyFloatRay.Spawn(hero.transform.position + new Vector3(3, 5, 0), Quaternion.identity);
        // By 6.1 seconds the fire, the laser and the ray have all ended.
        Game.Do("wait 6.1");
        Assert.False(fire.activeSelf || laser.activeSelf || ray.activeSelf);

        // Takes a snapshot of the fire's rotation and the laser's color, so any loop that still
        // ran would change them within the next 0.1 seconds.
        Quaternion turn = fire.transform.rotation;
        Color color = laser.GetComponent<SpriteRenderer>().color;
        Game.Do("wait 0.1");
        Assert.Equal(turn, fire.transform.rotation);
        Assert.Equal(color, laser.GetComponent<SpriteRenderer>().color);
        // The ray must no longer have SpriteFlashDied scheduled.
        Assert.False(ray.GetComponent<ExplosionRay>().IsInvoking("SpriteFlashDied"));
    }

    [Fact]
    public void AFloatBobsAboutTheHeightItRoseTo()
    {
        Game.Run();
        Transform cam = GameObject.Find("Main Camera").transform;
        GameObject ship = Spawner.EnemyFloat.Spawn(new Vector3(cam.position.x + 1, -1.5f, -0.3f), Quaternion.identity);
        Game.Do("wait 3.6");
        // The height is taken once the float has finished rising.
        float y = ship.transform.position.y;
        Game.Do("wait 20");
        // Over 20 seconds it stays from 0.05 below to 0.25 above that height.
        Assert.InRange(ship.transform.position.y, y - 0.05f, y + 0.25f);
    }

    // ---- rules ------------------------------------------------------------------------------

    /// <summary>The float's damage table: hero bullets by their factor of HeroAttack, the dash 5, any other bullet 1.</summary>
    [Theory]
    [InlineData("BulletHero1.0", 1f, 0f)]
    [InlineData("BulletHero1.5", 1.5f, 0f)]
    [InlineData("BulletHero2.0", 2f, 0f)]
    [InlineData("BulletHero2.5", 2.5f, 0f)]
    [InlineData("BulletHero3.0", 3f, 0f)]
    [InlineData("BulletFollow", 0f, 1f)]
    [InlineData("BulletCommon", 0f, 1f)]
    [InlineData("BulletDash", 0f, 5f)]
    [InlineData("BulletEnemy", 0f, 1f)]
    public void EachBulletTagTakesItsShareOfTheFloatsLife(string tag, float factor, float flat)
    {
        Game.Run();
        EnemyFloat ship = Spawn(Spawner.EnemyFloat, 6, 8).GetComponent<EnemyFloat>();
        // One frame passes before the hit, so the float is in play when the shot arrives.
        Engine.Frame();
        Hit(ship.gameObject, tag);
        // Expected life is 20 minus factor times HeroAttack minus flat: with HeroAttack 1.5,
        // BulletHero2.0 leaves 17 and BulletDash leaves 15.
        Assert.Equal(20f - factor * Game.Find<GameData>("GameManager").HeroAttack - flat, ship.enemyLife, 3);
    }

    /// <summary>What each kind leaves when hero bullets kill it: its debris and its coins.</summary>
    [Theory]
    [InlineData("EnemyHuman", 3, 0, "Enemy Human Head(Clone)", false)]
    [InlineData("EnemyHumanUnarmed", 3, 0, "Enemy Human Head(Clone)", false)]
    [InlineData("EnemyHumanGrenadier", 3, 0, "Enemy Grenade Launcher(Clone)", false)]
    [InlineData("EnemyHumanWarrior", 3, 0, "Enemy Warrior Blade(Clone)", false)]
    [InlineData("EnemyDrone", 3, 0, "Enemy Drone Body(Clone)", true)]
    [InlineData("EnemyDroneCarrier", 3, 0, "Enemy Drone Body(Clone)", false)]
    [InlineData("EnemyHumanSenior", 3, 1, "Enemy Senior Head(Clone)", true)]
    [InlineData("EnemyFloat", 5, 1, "Enemy Float Body 1(Clone)", true)]
    public void EachKindDiesIntoItsDebrisAndCoinsAndLeavesItsSmokeToItsPool(string kind, int coins, int bigCoins, string debris, bool smokes)
    {
        Game.Run();
        // Reads the spawner's public prefab field named by kind through reflection.
        GameObject prefab = (GameObject)typeof(PlatformSpawner).GetField(kind).GetValue(Spawner);
        GameObject enemy = Spawn(prefab, 8, 7);
        Engine.Frame();
        SmokeTrail smoke = enemy.GetComponentInChildren<SmokeTrail>();
        // Only the kinds marked smokes carry a SmokeTrail.
        Assert.Equal(smokes, smoke != null);
        // Keeps hitting, up to 30 times, while the enemy is active and its collider is still on,
        // and stops once dying has turned the collider off.
        for (int i = 0; i < 30 && enemy.activeSelf && enemy.GetComponent<Collider>().enabled; i++) Hit(enemy, "BulletCommon");
        // The time of the last hit is taken as the moment of death for the smoke wait below.
        float died = Time.time;
        // A smoking enemy must already have let go of its smoke.
        if (smokes) Assert.NotSame(enemy.transform, smoke.transform.parent);
        bool smokeBack = false;
        for (int i = 0; i < 300 && enemy.activeSelf; i++)
        {
            Engine.Frame();
            // Notes whether the smoke went inactive, back to its pool, while the enemy was still
            // in play.
            smokeBack |= smokes && !smoke.gameObject.activeSelf;
        }

        Assert.False(enemy.activeSelf);
        Vector3 at = enemy.transform.position;
        // Only drops within 2 units of where the enemy ended are counted.
        int Near(string name) => Engine.Objects().Count(g => g.name == name && Vector3.Distance(g.transform.position, at) < 2);
        Assert.Equal(coins, Near("Gold Coin(Clone)"));
        Assert.Equal(bigCoins, Near("Gold Coin Big(Clone)"));
        Assert.NotEqual(0, Near(debris));
        if (!smokes) return;
        // Keeps watching for the smoke, frame by frame, until 2.1 seconds after the death.
        for (int i = 0; i < 300 && Time.time < died + 2.1f; i++)
        {
            Engine.Frame();
            smokeBack |= !smoke.gameObject.activeSelf;
        }
        Assert.True(smokeBack);
    }

    /// <summary>The carrier lets its load go 0.5 to 1 unit past its random 1 to 3 ahead of the camera, or when killed.</summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TheCarrierHoldsItsLoadUntilJustAheadOfTheCameraOrItsDeath(int seed, bool bomb)
    {
        Game.Run();
        Transform cam = GameObject.Find("Main Camera").transform;
        // The seed picks the load: seed 0 gives a BombDrop and seed 1 does not.
        Random.InitState(seed);
        GameObject carrier = Spawner.EnemyDroneCarrier.Spawn(new Vector3(cam.position.x + 10, 11, -0.3f), Quaternion.Euler(0, 180, 0));
        Transform carried = carrier.transform.GetChild(0);
        Assert.Equal(bomb, carried.GetComponent<BombDrop>() != null);
        // Per the summary the load goes between 1.5 and 4 units ahead of the camera, so above 4.2
        // it must still be a child, checked each frame.
        for (int i = 0; i < 300 && carrier.transform.position.x - cam.position.x > 4.2f; i++)
        {
            Assert.Same(carrier.transform, carried.parent);
            Engine.Frame();
        }
        // Below 1.3 units ahead it must have been let go.
        for (int i = 0; i < 300 && carrier.transform.position.x - cam.position.x > 1.3f; i++) Engine.Frame();
        Assert.NotSame(carrier.transform, carried.parent);

        // The same seed again gives the same kind of load for the kill check.
        Random.InitState(seed);
        carrier = Spawner.EnemyDroneCarrier.Spawn(new Vector3(cam.position.x + 10, 11, -0.3f), Quaternion.Euler(0, 180, 0));
        carried = carrier.transform.GetChild(0);
        Assert.Equal(bomb, carried.GetComponent<BombDrop>() != null);
        for (int i = 0; i < 10 && carrier.activeSelf; i++) Hit(carrier, "BulletCommon");
        // A kill after up to ten hits unparents the load and leaves it active.
        Assert.Null(carried.parent);
        Assert.True(carried.gameObject.activeSelf);
    }
}
