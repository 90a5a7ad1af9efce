using System;
using System.Text.RegularExpressions;
using TwoDHomingMissiles;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The prefabs of the level, the hero's shots and effects, and the pickups.</summary>
    static void DefineLevelPrefabs()
    {
        // The gameManagerRef fields (PlatformRandomParent, SunParallax, BackgroundSpawner,
        // HeroFireReflect, the enemy shots) point at the GameManager, which every scene keeps.
        aliases["gameManagerRef"] = "GameManager";

        DefineScenery();
        DefineGround();
        DefineShots();
        DefineEffects();
        DefinePickups();
    }

    // ---- helpers ----------------------------------------------------------------------------

    /// <summary>"GreenExplosion" -> "Green Explosion": the object name of a prefab named after its key.</summary>
    static string Spaced(string key) => Regex.Replace(key, "(?<=[a-z0-9])(?=[A-Z])", " ");

    /// <summary>A prefab that only shows something: no collider, no body.</summary>
    static GameObject Visual(string key, params Type[] scripts) =>
        Def(key, Spaced(key), "Untagged", 0, Body.None, false, scripts);

    /// <summary>A ground piece: a "Platform" on layer 9 whose child 0 is its edge sprite (Platform, Chest).</summary>
    static GameObject Piece(string key, string name, Body body, params Type[] scripts)
    {
        GameObject g = Def(key, name, "Platform", 9, body, false, scripts);
        PrefabPart("Edge", g, "Untagged", 9, Body.None, false);
        return g;
    }

    /// <summary>A tile of a ground prefab at the given row (1x1 units), with its edge as child 0.</summary>
    static GameObject Tile(string name, GameObject parent, int row, Body body, params Type[] scripts)
    {
        GameObject t = PrefabPart(name, parent, "Platform", 9, body, false, scripts);
        t.transform.localPosition = new Vector3(0, row, 0);
        PrefabPart("Edge", t, "Untagged", 9, Body.None, false);
        return t;
    }

    /// <summary>
    /// A second collider, a trigger, for a body whose own box is solid: OnTriggerEnter needs one, and
    /// the solid box is the one the scripts pass to IgnoreCollision.
    /// </summary>
    static void AddTrigger(GameObject g, float radius)
    {
        SphereCollider s = g.AddComponent<SphereCollider>();
        s.isTrigger = true;
        s.radius = radius;
    }

    static void BoxSize(GameObject g, Vector3 size, Vector3 center = default)
    {
        BoxCollider box = g.GetComponent<BoxCollider>();
        box.size = size;
        box.center = center;
    }

    // ---- scenery ----------------------------------------------------------------------------

    /// <summary>Clouds, hills, far backdrops, the sun and the background ships.</summary>
    static void DefineScenery()
    {
        for (int n = 1; n <= 5; n++)
        {
            Def("Cloud" + n, "Cloud " + n, "Cloud", 0, Body.None, false, typeof(CloudParallax));
            Def("CloudBig" + n, "Cloud Big " + n, "Cloud", 0, Body.None, false, typeof(CloudFarParallax));
            // The spawner's far clouds are the pooled big clouds: both are the high, far layer.
            aliases["CloudFar" + n] = "CloudBig" + n;
        }
        for (int n = 1; n <= 3; n++) Visual("FarBack" + n, typeof(BackgroundParallax));
        Visual("Sun", typeof(SunParallax));

        // A hill built of WhiteCubes; CloudFarParallax puts it on a parallax layer and recycles it.
        Visual("MountSpawner", typeof(MountSpawner), typeof(CloudFarParallax));
        foreach (string key in new[] { "MountL", "MountM", "MountR", "WhiteCube", "WhiteBig", "WhiteLeft", "WhiteRight", "Bush" })
            Visual(key);
        // The name CloudFarParallax looks for, to put it on layer 4 with the far backdrops.
        foreach (string key in new[] { "BackgroundSpawner", "BackgroundSpawner2" })
            Def(key, "Background Spawner", "Untagged", 0, Body.None, false, typeof(BackgroundSpawner), typeof(CloudFarParallax));
        aliases["TestCube"] = "WhiteCube";

        // Ships fly by their own velocity far behind the level (z 5..30); they touch nothing.
        foreach (var (key, script) in new[] {
            ("BackDrone", typeof(BackDrone)), ("BackDroneSingleSpawnerRef", typeof(BackDroneSingle)), ("BackMothership", typeof(BackMothership)) })
            Def(key, Spaced(key).Replace(" Ref", ""), "Untagged", 0, Body.Floating, false, script)
                .GetComponent<BoxCollider>().enabled = false;
        Visual("BackDroneRef", typeof(BackInsideScript)).name = "Back Drone Unit";
    }

    // ---- ground -----------------------------------------------------------------------------

    /// <summary>
    /// Ground is 1x1 tiles on layer 9 tagged "Platform". A GroundTn column stands on its kinematic
    /// bottom tile at y 0; the tiles above have gravity and Platform.checkFall holds them while a
    /// Platform lies below, so the column follows a sinking bottom tile. Its top is at y n - 0.5, so
    /// what the spawner places at y = lastHeight stands on it.
    /// </summary>
    static void DefineGround()
    {
        for (int n = 1; n <= 8; n++)
        {
            GameObject column = Def("GroundT" + n, "Ground T" + n, "Untagged", 9, Body.None, false, typeof(PlatformParent));
            for (int row = 0; row < n; row++)
                Tile(row == n - 1 ? "Ground Top" : "Ground Mid", column, row, row == 0 ? Body.Kinematic : Body.Dynamic, typeof(Platform));
        }

        // The stack PlatformRandomParent fills with the pieces below (its bottom piece made kinematic).
        Def("GroundRandomT", "Random Full", "Untagged", 9, Body.None, false, typeof(PlatformRandomParent));
        aliases["PlatformRandomParent.puff"] = "Puff";
        Piece("GroundTop", "Ground Top", Body.Dynamic, typeof(Platform));
        Piece("GroundMid", "Ground Mid", Body.Dynamic, typeof(Platform));
        Piece("Stone1", "Stone 1", Body.Dynamic, typeof(Platform));
        Piece("Stone2", "Stone 2", Body.Dynamic, typeof(Platform));
        Piece("Crate", "Crate", Body.Dynamic, typeof(Platform));
        Piece("Chest", "Chest M", Body.Dynamic, typeof(Chest));

        // Floating pieces, one tile each (the spawner steps one unit per piece). They are not pooled,
        // so each is a fresh copy: FloatPlatform bobs it from where it was placed.
        for (int n = 1; n <= 4; n++)
        {
            GameObject floating = Def("GroundFloat" + n, "Ground Float " + n, "Untagged", 9, Body.None, false,
                typeof(PlatformParent), typeof(FloatPlatform));
            Tile("Ground Top", floating, 0, Body.Kinematic, typeof(Platform));

            // Floats without gravity until the hero steps on it (the trigger reaches above its top).
            GameObject broken = Def("GroundFloatBroken" + n, "Ground Float Broken " + n, "Untagged", 9, Body.None, false,
                typeof(PlatformParent));
            AddTrigger(Tile("Ground Top", broken, 0, Body.Floating, typeof(Platform), typeof(PlatformBroken)), 0.6f);
        }
        GameObject stone = Def("StoneFloat", "Stone Float", "Untagged", 9, Body.None, false, typeof(PlatformParent));
        Tile("Stone", stone, 0, Body.Kinematic, typeof(Platform));
    }

    // ---- the hero's shots -------------------------------------------------------------------

    /// <summary>
    /// The hero's shots: kinematic triggers tagged with their damage. They are spawned 0.5 ahead of
    /// the hero, so their box starts there and reaches forward, clear of the hero.
    /// </summary>
    static void DefineShots()
    {
        foreach (var (key, tag, script) in new[] {
            ("HeroFireBasic", "BulletHero1.0", typeof(HeroFire1)),
            ("HeroFireBasicPro", "BulletHero1.5", typeof(HeroFireFrenzy)),
            ("HeroFireV", "BulletHero1.0", typeof(HeroFireVBasic)),
            ("HeroFireVPro", "BulletHero1.5", typeof(HeroFireVPro)),
            ("HeroFireShort", "BulletHero2.0", typeof(HeroFireShort)),
            ("HeroFireShortPro", "BulletHero2.5", typeof(HeroFireShortPro)),
            ("HeroFireDoubleChildren", "BulletHero1.0", typeof(HeroFire1)),
            ("HeroFireDoubleProChildren", "BulletHero1.5", typeof(HeroFireFrenzy)),
            ("HeroFireWide", "BulletHero1.0", typeof(HeroFireWide)),
            ("HeroFireWideChildren", "BulletHero1.0", typeof(HeroFireWideChildren)),
            ("HeroFireWidePro", "BulletHero1.5", typeof(HeroFireWidePro)),
            ("HeroFireWideProChildren", "BulletHero1.5", typeof(HeroFireWideChildren)),
            ("HeroFire2", "BulletHero3.0", typeof(HeroFireShort)),
            ("ReflectedFire", "BulletHeroReflect", typeof(HeroFireReflect)),
            ("AssistLaserFire", "BulletCommon", typeof(HeroFireWideChildren)),
            ("HeroFireLaser", "BulletLaser", typeof(HeroFireLaser)),
            ("HeroFireLaserPro", "BulletLaser", typeof(HeroFireLaserPro)) })
        {
            GameObject shot = Def(key, Spaced(key), tag, HeroShotLayer, Body.Kinematic, true, script);
            // A laser is stretched from its left end to the screen's edge and stays 0.25 s while the hero
            // runs on: its box starts 15 % of its length ahead, out of his reach.
            if (key.StartsWith("HeroFireLaser")) BoxSize(shot, Vector3.one, new Vector3(0.65f, 0, 0));
            else BoxSize(shot, new Vector3(0.5f, 0.25f, 1), new Vector3(0.25f, 0, 0));
            aliases[script.Name + ".Particle"] = "HeroFireParticle";
        }
        // The short burst with a second, longer one riding on it (HeroFireShortChild recycles its parent).
        PrefabPart("Hero Fire Short Child", named["HeroFireShort"], "Untagged", 0, Body.None, false, typeof(HeroFireShortChild));
        aliases["HeroFireShortChild.Particle"] = "HeroFireParticle";

        // Emitters: two straight shots at once.
        Visual("HeroFireDouble", typeof(HeroFireDouble));
        Visual("HeroFireDoublePro", typeof(HeroFireDoublePro));
        aliases["HeroFireDouble.StraightFire"] = "HeroFireDoubleChildren";
        aliases["HeroFireDoublePro.StraightFire"] = "HeroFireDoubleProChildren";
        aliases["HeroFireVBasic.StraightFire"] = "HeroFireBasic";
        aliases["HeroFireVPro.StraightFire"] = "HeroFireBasicPro";
        aliases["HeroFireWide.specialFire"] = "HeroFireWideChildren";
        aliases["HeroFireWidePro.specialFire"] = "HeroFireWideProChildren";

        // The assist drone's homing shot; it burns out after 2 s.
        GameObject homing = Def("AssistDroneFire", "Assist Drone Fire", "BulletFollow", HeroShotLayer, Body.Kinematic, true,
            typeof(FollowFireController), typeof(ParticleDestroyLong));
        BoxSize(homing, new Vector3(0.3f, 0.3f, 1));

        // The dash's hit box: parented to the hero, it is part of his body (no body of its own).
        Def("DashAttack", "Dash Attack", "BulletDash", HeroShotLayer, Body.None, true);

        GameObject grenade = Def("Grenade", "Grenade", "Untagged", 0, Body.Dynamic, false, typeof(HeroGrenade));
        BoxSize(grenade, Vector3.one * 0.3f);
        aliases["HeroGrenade.GrenadeExplosion"] = "BombExplosion";
    }

    // ---- effects ----------------------------------------------------------------------------

    /// <summary>Sparks, flashes and explosions: each shows for a moment and recycles itself.</summary>
    static void DefineEffects()
    {
        foreach (string key in new[] {
            "HeroFireParticle", "LandSpark", "JumpSpark", "HurtSpark", "DashFlash", "DashSpark", "DashSparkFront",
            "JetSpark", "jetSparkOnce", "jetSparkOnce2", "jetSparkHalo", "BurstSpark", "ExplosionFlash",
            "GreenExplosion", "GreyExplosion", "RedExplosion", "BlueExplosion", "Puff", "TileExplosion", "GoldCoinSpark" })
            Visual(key, typeof(ParticleDestroy));
        Visual("FireSpark", typeof(FireSpark));
        Visual("ReflectedSpark", typeof(HeroFireSpark));
        // The dust that sinks with a tile for 5-10 s.
        Visual("FallParticle", typeof(ParticleDestroySmoke));
    }

    // ---- pickups ----------------------------------------------------------------------------

    /// <summary>Coins, life and fuel, the weapon pickup and the assist power-ups.</summary>
    static void DefinePickups()
    {
        // Coins burst out and land on the ground; the trigger is how the hero collects them.
        foreach (var (key, script, size) in new[] { ("GoldCoin", typeof(Coin), 0.4f), ("GoldCoinBig", typeof(CoinBig), 0.6f) })
        {
            GameObject coin = Def(key, Spaced(key), "Coin", 0, Body.Dynamic, false, script);
            BoxSize(coin, Vector3.one * size);
            AddTrigger(coin, size);
        }
        aliases["Coin"] = "GoldCoin";
        aliases["BigCoin"] = "GoldCoinBig";
        aliases["getCoinSpark"] = "GoldCoinSpark";

        // Life and fuel fly to the hero (AbsorbFX) and are gone when they touch him.
        foreach (string key in new[] { "GameLife", "GameLifeBig", "GameFuel", "GameFuelBig" })
        {
            GameObject item = Def(key, Spaced(key), "Untagged", 0, Body.Floating, false, typeof(AbsorbFX));
            BoxSize(item, Vector3.one * 0.5f);
            AddTrigger(item, 0.3f);
        }
        aliases["Life"] = "GameLife";
        aliases["BigLife"] = "GameLifeBig";
        aliases["Fuel"] = "GameFuel";
        aliases["BigFuel"] = "GameFuelBig";

        // The weapon pickup waits on the ground for the hero to run into it.
        Def("HeroFirePickUp", "Hero Fire Pick Up", "Untagged", 0, Body.Kinematic, true, typeof(HeroFirePickUp));
        aliases["HeroFirePickup"] = "HeroFirePickUp";
        Visual("HeroFireTextFX", typeof(FirePickUpTextFX));
        aliases["HeroFirePickUp.PickUpText"] = "HeroFireTextFX";
        aliases["HeroFirePickUp.getFirePickUpSpark"] = "GoldCoinSpark";

        // Assists drop onto the ground on layer 17 and join the hero when he touches them. The
        // solid box is smaller than the trigger, so the hero reaches the trigger before the box.
        foreach (var (key, script, shot) in new[] {
            ("AssistDrone", typeof(PowerUpDrone), "AssistDroneFire"),
            ("AssistLaser", typeof(PowerUpLaser), "AssistLaserFire"),
            ("AssistPlane", typeof(PowerUpPlane), "AssistLaserFire") })
        {
            GameObject assist = Def(key, Spaced(key), "Untagged", 17, Body.Dynamic, false, script, typeof(ParticleCustom));
            BoxSize(assist, Vector3.one * 0.8f);
            AddTrigger(assist, 0.5f);
            aliases[script.Name + ".Fire1"] = shot;
            aliases[script.Name + ".Explosion"] = "BlueExplosion";
        }
        // The pieces an assist breaks into (ParticleCustom.ExplodeAssistFX pushes them).
        for (int n = 1; n <= 5; n++)
            BoxSize(Def("AssistBody" + n, "Assist Body " + n, "Untagged", 0, Body.Dynamic, false, typeof(ParticleDestroyCustom)),
                Vector3.one * 0.3f);
    }
}
