using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TwoDHomingMissiles;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Live enemies, traps and boss parts (EnemyDrone puts itself on 13 too; dying parts go to 0).</summary>
    const int FoeLayer = 13;

    /// <summary>The float's own layer, off the ground's.</summary>
    const int FloatLayer = 14;

    /// <summary>Ignore Raycast: shots, blasts and debris stay out of the ground probes that use no mask.</summary>
    const int FoeShotLayer = 2;

    /// <summary>The prefabs of the enemies, bosses, traps and their shots and debris.</summary>
    static void DefineFoePrefabs()
    {
        DefineFoeEffects();
        DefineFoeShots();
        DefineDebris();
        DefineEnemies();
        DefineTraps();
        DefineBoss();
        DefineFoeAliases();
    }

    // ---- helpers ----------------------------------------------------------------------------

    /// <summary>"EnemyFloatBody1" -> "Enemy Float Body 1".</summary>
    static string FoeName(string key) => Regex.Replace(key, "(?<=[a-z0-9])(?=[A-Z])|(?<=[a-z])(?=[0-9])", " ");

    static GameObject BoxOf(GameObject g, float x, float y)
    {
        g.GetComponent<BoxCollider>().size = new Vector3(x, y, 1);
        return g;
    }

    /// <summary>A hazard: a trigger box that moves by its script (kinematic) or falls (dynamic).</summary>
    static GameObject FoeShot(string key, string name, string tag, Body body, float size, params Type[] scripts) =>
        BoxOf(Def(key, name, tag, FoeShotLayer, body, true, scripts), size, size);

    /// <summary>A beam stretched by its x scale from one end: the box reaches along local x to the side given.</summary>
    static GameObject Beam(string key, string name, float side, params Type[] scripts)
    {
        GameObject g = FoeShot(key, name, "BulletLaser", Body.Kinematic, 1, scripts);
        g.GetComponent<BoxCollider>().center = new Vector3(0.5f * side, 0, 0);
        return g;
    }

    /// <summary>A soldier: a dynamic body with the CapsuleCollider its script hands to IgnoreCollision.</summary>
    static GameObject Walker(string key, string name, params Type[] scripts)
    {
        GameObject g = Def(key, name, "Enemy", FoeLayer, Body.None, false, scripts);
        g.AddComponent<Rigidbody>();
        CapsuleCollider capsule = g.AddComponent<CapsuleCollider>();
        capsule.radius = 0.3f;
        capsule.height = 1f;
        return g;
    }

    /// <summary>A flyer: a solid box without gravity, small enough that its own shots spawn clear of it.</summary>
    static GameObject Flyer(string key, string name, float x, float y, params Type[] scripts) =>
        BoxOf(Def(key, name, "Enemy", FoeLayer, Body.Floating, false, scripts), x, y);

    /// <summary>A boss part: kinematic so it rides on the boss; a trigger so the parts do not push each other.</summary>
    static GameObject BossPart(string key, params Type[] scripts) =>
        Def(key, FoeName(key), "Enemy", FoeLayer, Body.Kinematic, true, scripts);

    /// <summary>The fade-in list of a boss part: the one shader value its code sets, from 1 to 0.</summary>
    static List<ShaderValue> Fade() => new List<ShaderValue> { new ShaderValue { keyword = "_pcg", factor = 1 } };

    static void Alias(string key, params string[] fields)
    {
        foreach (string field in fields) aliases[field] = key;
    }

    // ---- effects ----------------------------------------------------------------------------

    /// <summary>Sparks, charges, smoke and markers: no collider; most recycle themselves.</summary>
    static void DefineFoeEffects()
    {
        // Charges ride on their shooter for their moment; all of these are gone within 1 s.
        foreach (string key in new[] { "RedChargeSpark", "BlueChargeSpark", "GreenCharge", "PuffSpark", "FloatSpark",
            "BombExplosion", "EnemyFloatFireSpark", "EnemyFloatFireFollowSpark", "GroundFireSpark", "SlashParticle" })
            Def(key, FoeName(key), "Untagged", 0, Body.None, false, typeof(ParticleDestroy));
        // Rides a dying EnemyFloat; gone (2 s) before the float is recycled (3.5 s).
        Def("BurningSpark", "Burning Spark", "Untagged", 0, Body.None, false, typeof(ParticleDestroyLong));
        // ParticleCustom's explosion smoke, not pooled.
        foreach (string key in new[] { "SmokeExplosion", "SmokeExplosion2" })
            Def(key, FoeName(key), "Untagged", 0, Body.None, false, typeof(ParticleDestroySmoke));
        Def("SmokeFX", "Smoke FX", "Untagged", 0, Body.None, false, typeof(SmokeTrail));
        Def("TargetBox", "Target Box", "Untagged", 0, Body.None, false, typeof(TargetBox));
        Def("EnemyFloatRay", "Enemy Float Ray", "Untagged", 0, Body.None, false, typeof(ExplosionRay));
        // The barrier's emitter glow: LaserBarrier recycles it with the beam.
        Def("LaserSpark", "Laser Spark", "Untagged", 0, Body.None, false);
    }

    // ---- shots ------------------------------------------------------------------------------

    /// <summary>
    /// Enemy shots, flames, beams and blast boxes. Tags: "BulletEnemy" for shots (the shield
    /// reflects them), "BulletCommon" for standing hazards (the shield holds them back), "BulletLaser"
    /// and "BulletSlash" as HeroControl names them.
    /// </summary>
    static void DefineFoeShots()
    {
        FoeShot("EnemyFire", "Enemy Fire", "BulletEnemy", Body.Kinematic, 0.2f, typeof(EnemyFire1));
        FoeShot("TurretFire", "Turret Fire", "BulletEnemy", Body.Kinematic, 0.2f, typeof(EnemyFireFast));
        FoeShot("EnemyFloatFire", "Enemy Float Fire", "BulletEnemy", Body.Kinematic, 0.2f, typeof(EnemyFireMidFast));
        for (int n = 1; n <= 3; n++)
            FoeShot("CannonFire" + n, "Cannon Fire " + n, "BulletEnemy", Body.Kinematic, 0.3f, typeof(EnemyFire1NoRigid));
        // Homing shots burn out after 2 s, as the assist drone's does (the homing package's own end is not here).
        FoeShot("EnemyFloatFireFollow", "Enemy Float Fire Follow", "BulletEnemy", Body.Kinematic, 0.2f,
            typeof(FollowFireEnemyController), typeof(ParticleDestroyLong));
        // HeroControl takes 3 for this name, so its tag adds no "Bullet" hit on top.
        FoeShot("Missile", "Enemy Missile", "Untagged", Body.Kinematic, 0.3f, typeof(FollowFireEnemyController), typeof(ParticleDestroyLong));
        // Pushed off by a force, it falls and lies spinning on the ground (a solid box) for its 6 s,
        // bursting on the hero's reach or a trigger platform.
        BoxOf(Def("GroundFire", "Ground Fire", "BulletEnemy", FoeShotLayer, Body.Dynamic, false, typeof(EnemyFireGround)), 0.3f, 0.3f);
        // Thrown from inside the grenadier: no "Bullet" in its tag, or it would hurt him.
        FoeShot("EnemyGrenade", "Enemy Grenade", "Enemy", Body.Kinematic, 0.3f, typeof(EnemyGrenade));
        FoeShot("DropperFire", "Dropper Fire", "BulletEnemy", Body.Kinematic, 0.5f, typeof(BossDropperFire));
        FoeShot("FireWallChild", "Fire Wall Child", "BulletEnemy", Body.Kinematic, 0.5f, typeof(BossFireWallChild));
        Def("WallFire", "Wall Fire", "Untagged", 0, Body.None, false, typeof(BossFireWall));
        // A fire trap's flame burns along its local z (left or up) from clear of the trap to 3 from
        // its nozzle, and down to the head of the hero on the ground.
        GameObject flame = FoeShot("BurningFire", "Burning Fire", "BulletCommon", Body.Kinematic, 1, typeof(BurningFire));
        flame.GetComponent<BoxCollider>().center = new Vector3(0, -0.5f, 1.875f);
        flame.GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 2.25f);
        FoeShot("WarriorSlash", "Warrior Slash", "BulletSlash", Body.Kinematic, 1, typeof(ParticleDestroy));
        FoeShot("LaserBlade", "Laser Blade", "BulletSlash", Body.Kinematic, 1);

        // The bosses' beam reaches along its local left; the barrier's along its local right.
        Beam("BossLaser", "Boss Laser", -1);
        PrefabPart("Block Laser Spark", Beam("Barrier", "Barrier", 1, typeof(Barrier)), "Untagged", 0, Body.None, false);
        // RedLaser is centred on its pivot.
        GameObject redLaser = FoeShot("RedLaser", "Red Laser", "BulletLaser", Body.Kinematic, 1, typeof(RedLaser));
        PrefabPart("Block Laser Spark", redLaser, "Untagged", 0, Body.None, false);

        // Blast boxes: they hit whatever stands in them for 0.05 s.
        foreach (string key in new[] { "BombCollider", "MissileCollider", "TileCollider", "DroneCollider" })
            FoeShot(key, FoeName(key), "BulletCommon", Body.Kinematic, 2, typeof(BombCollider));
    }

    // ---- debris -----------------------------------------------------------------------------

    /// <summary>Pieces a foe breaks into: pushed by a force, they fall through the level and recycle after 6 s.</summary>
    static void DefineDebris()
    {
        foreach (string key in new[] { "EnemyHumanGun", "EnemyHumanHead", "EnemyHumanLeg", "EnemyDroneGun", "EnemyDroneBody",
            "EnemyDroneRotor", "EnemySeniorGun", "EnemySeniorHead", "EnemySeniorLeg", "EnemyWarriorHead", "EnemyWarriorBlade",
            "EnemySpiderHead", "EnemyFloatBody1", "EnemyFloatBody2", "TrapSmallBody", "TrapBigBody", "TrapOrangeBody",
            "EnemyGrenadeLauncher", "EnemySpiderBody" })
            FoeShot(key, FoeName(key), "Untagged", Body.Dynamic, 0.4f, typeof(ParticleDestroyCustom));
    }

    // ---- enemies ----------------------------------------------------------------------------

    /// <summary>The enemies, named as PlatformSpawner and EnemyFloat find them, tagged "Enemy".</summary>
    static void DefineEnemies()
    {
        Walker("EnemyHuman", "Enemy Human", typeof(EnemyHuman), typeof(ParticleCustom));
        Walker("EnemyUnarmed", "Enemy Human Unarmed", typeof(EnemyHumanUnarmed), typeof(ParticleCustom));
        // Child 0: the launcher (grenadier) and the blade (warrior).
        PrefabPart("Grenade Launcher", Walker("EnemyGrenadier", "Enemy Human Grenadier", typeof(EnemyHumanGrenadier), typeof(ParticleCustom)),
            "Untagged", FoeLayer, Body.None, false);
        GameObject warrior = Controller(Walker("EnemyWarrior", "Enemy Human Warrior", typeof(EnemyHumanWarrior), typeof(ParticleCustom)),
            "", "State", (6, "Enemy Chase"), (4, "Enemy Defend"));
        PrefabPart("Warrior Blade", warrior, "Untagged", FoeLayer, Body.None, false, typeof(WarriorBlade));

        // The drones have no child of their own (their smoke becomes child 0); the senior and the
        // float have exactly one (their smoke becomes child 1).
        // Heavy, so the kicks of 8000 to 15000 a falling drone gets are jerks, not launches.
        Flyer("EnemyDrone", "Enemy Drone", 1, 0.6f, typeof(EnemyDrone), typeof(ParticleCustom)).GetComponent<Rigidbody>().mass = 100;
        Flyer("EnemyDroneCarrier", "Enemy Drone Carrier", 0.8f, 0.6f, typeof(EnemyDroneCarrier), typeof(ParticleCustom));
        PrefabPart("Senior Jet", Flyer("EnemyHumanSenior", "Enemy Human Senior", 1, 1, typeof(EnemyHumanSenior), typeof(ParticleCustom)),
            "Untagged", FoeLayer, Body.None, false);
        GameObject floatShip = Flyer("EnemyFloat", "Enemy Float", 0.5f, 0.5f, typeof(EnemyFloat), typeof(ParticleCustom));
        floatShip.layer = FloatLayer;
        PrefabPart("Float Hull", floatShip, "Untagged", FloatLayer, Body.None, false);

        // No script in src: the tile is found by name and hit by tag (PowerUpGem), the spider by name.
        Def("EnemyTile", "Enemy Tile", "EnemyTile", FoeLayer, Body.Kinematic, true);
        Def("EnemySpider", "Enemy Spider", "Enemy", FoeLayer, Body.Kinematic, true);
        // A piece of the ground stacks: PlatformRandomParent.CheckVelocity calls its Platform.
        GameObject turret = Def("EnemyTurret", "Enemy Turret", "Platform", 9, Body.Dynamic, false, typeof(Platform));
        PrefabPart("Edge", turret, "Untagged", 9, Body.None, false);

        // What a carrier carries: a stack of ground pieces (not pooled) or the bomb.
        Def("RandomPlatform", "Random Platform", "Untagged", 9, Body.None, false, typeof(PlatformRandomParent));
        BoxOf(Def("BombDrop", "Bomb Drop", "Untagged", FoeLayer, Body.Kinematic, false, typeof(BombDrop)), 0.6f, 0.6f);
    }

    // ---- traps ------------------------------------------------------------------------------

    /// <summary>The traps and hazards the spawner places on the ground.</summary>
    static void DefineTraps()
    {
        // Root sprite; child 0 the animated sprite; child 1 the script, whose trigger box (the hero
        // runs through) grows with its x scale as it attacks. The needle's tip is its child 0.
        foreach (var (key, script) in new[] { ("NeedleTrap", typeof(NeedleTrap)), ("CannonTrap", typeof(CannonTrap)), ("FireTrap", typeof(FireTrap)) })
        {
            GameObject trap = Def(key, FoeName(key), "Untagged", FoeLayer, Body.None, false);
            PrefabPart(FoeName(key) + " Sprite", trap, "Untagged", FoeLayer, Body.None, false);
            GameObject body = PrefabPart(FoeName(key) + " Body", trap, "Enemy", FoeLayer, Body.Kinematic, true, script);
            // Its box reaches down to the shots of the hero on the ground beside it, below its own shots.
            body.GetComponent<BoxCollider>().center = new Vector3(0, -0.25f, 0);
            if (script == typeof(NeedleTrap)) PrefabPart("Needle Tip", body, "BulletCommon", FoeShotLayer, Body.None, true);
        }

        Def("LaserBarrier", "Laser Barrier", "Untagged", 0, Body.None, false, typeof(LaserBarrier));
        // An emitter is solid, as a drone is: it blocks the way until shot, and lands when it falls.
        BoxOf(Def("LaserBarrierChild", "Laser Barrier Child", "Enemy", FoeLayer, Body.Kinematic, false,
            typeof(LaserBarrierChild), typeof(ParticleCustom)), 0.6f, 0.6f);

        // A meteor crushes what it lands on (solid box) and hits the hero (trigger, a little larger).
        GameObject meteor = Def("Meteor", "Meteor", "Meteor", 0, Body.Dynamic, false, typeof(Meteor));
        BoxCollider reach = meteor.AddComponent<BoxCollider>();
        reach.isTrigger = true;
        reach.size = Vector3.one * 1.2f;

        // A piece of the ground stacks, on the ground layer; child 0 its edge.
        GameObject crate = Def("BombCrate", "Bomb Crate M", "Untagged", 9, Body.Dynamic, false, typeof(BombCrate));
        PrefabPart("Edge", crate, "Untagged", 9, Body.None, false);
    }

    // ---- boss -------------------------------------------------------------------------------

    /// <summary>
    /// The boss: BossParent builds it from a body, two side parts and an outer part, each with no
    /// child of its own (their smoke becomes child 0).
    /// </summary>
    static void DefineBoss()
    {
        GameObject boss = Def("Boss", "Boss", "Untagged", 0, Body.None, false, typeof(BossParent));
        boss.AddComponent<Rigidbody>().useGravity = false;

        BossPart("BossBodyRectangle", typeof(BossBodyRectangle)).GetComponent<BossBodyRectangle>().values = Fade();
        BossPart("BossBodyCee", typeof(BossBodyCee)).GetComponent<BossBodyCee>().values = Fade();
        GameObject sideLaser = BossPart("BossSideLaser", typeof(BossSideLaser), typeof(BossCommonTrigger));
        sideLaser.GetComponent<BossSideLaser>().values = Fade();
        sideLaser.GetComponent<BossCommonTrigger>().bossIdentifier = 1;
        GameObject stone = BossPart("BossOutStone", typeof(BossOuterStone), typeof(BossCommonTrigger));
        stone.GetComponent<BossOuterStone>().values = Fade();
        stone.GetComponent<BossCommonTrigger>().bossIdentifier = 2;
        GameObject sideTurret = BossPart("BossSideTurret", typeof(BossSideTurret), typeof(BossCommonTrigger));
        sideTurret.GetComponent<BossSideTurret>().values = Fade();
        sideTurret.GetComponent<BossCommonTrigger>().bossIdentifier = 3;
        GameObject dropper = BossPart("BossOutDropper", typeof(BossOuterDropper), typeof(BossCommonTrigger));
        dropper.GetComponent<BossOuterDropper>().values = Fade();
        dropper.GetComponent<BossCommonTrigger>().bossIdentifier = 4;
    }

    // ---- aliases ----------------------------------------------------------------------------

    /// <summary>The fields that name a prefab of another key.</summary>
    static void DefineFoeAliases()
    {
        foreach (string script in new[] { "NeedleTrap", "CannonTrap", "FireTrap", "EnemyHumanSenior", "EnemyFloat", "BossBodyRectangle",
            "BossBodyCee", "BossOuterStone", "BossOuterDropper", "BossSideLaser", "BossSideTurret", "ParticleCustom", "LaserBarrierChild" })
            foreach (var (field, key) in new[] { ("Coin", "GoldCoin"), ("BigCoin", "GoldCoinBig"), ("Life", "GameLife"),
                ("BigLife", "GameLifeBig"), ("Fuel", "GameFuel"), ("BigFuel", "GameFuelBig") })
                aliases[script + "." + field] = key;

        // Shots.
        Alias("EnemyFire", "EnemyHuman.Fire1", "EnemyDrone.Fire1", "EnemyHumanSenior.Fire1", "EnemyHumanWarrior.Fire1");
        Alias("EnemyFloatFireFollow", "EnemyFloat.Fire1");
        Alias("EnemyFloatFire", "EnemyFloat.Fire2");
        Alias("TurretFire", "BossSideTurret.Fire1");
        Alias("EnemyGrenade", "EnemyHuman.Grenade", "EnemyHumanGrenadier.Grenade");
        Alias("LaserBlade", "EnemyHumanSenior.LaserBladeRef");
        Alias("WarriorSlash", "EnemyHumanWarrior.EnemyWarriorSlash");
        Alias("DropperFire", "BossOuterDropper.OutDropperFire");
        Alias("BossLaser", "BossBodyRectangle.Laser", "BossOuterStone.Laser", "BossSideLaser.Laser");
        Alias("Barrier", "LaserBarrier.Laser");
        Alias("LaserBarrierChild", "LaserBarrier.LaserBarrierBody");
        Alias("BombCollider", "EnemyGrenade.Collider", "BombCrate.BombColliderRef", "BombDrop.BombColliderRef");
        Alias("BombDrop", "EnemyDroneCarrier.Bomb");

        // Effects.
        Alias("BlueChargeSpark", "EnemyFloat.FollowCharge");
        Alias("RedChargeSpark", "EnemyFloat.RapidCharge", "CannonTrap.RedCharge", "FireTrap.RedCharge");
        Alias("FloatSpark", "EnemyFloat.FloatExplosionSpark");
        Alias("EnemyFloatRay", "EnemyFloat.Ray");
        Alias("PuffSpark", "EnemyHumanGrenadier.GrenadeSpark");
        Alias("LaserSpark", "LaserBarrier.LaserBarrierSpark");
        Alias("Puff", "BombDrop.puff");
        Alias("TileExplosion", "NeedleTrap.TileDestroyed", "CannonTrap.TileDestroyed", "FireTrap.TileDestroyed");
        Alias("BurstSpark", "BossBodyRectangle.ExplosionBurst", "BossBodyCee.ExplosionBurst",
            "EnemyFire1.Particle", "EnemyFire1NoRigid.Particle", "EnemyFireFast.Particle", "BossFireWallChild.Particle");
        Alias("BombExplosion", "BossOuterStone.ExplosionBlast", "BossOuterDropper.ExplosionBlast",
            "BossSideLaser.ExplosionBlast", "BossSideTurret.ExplosionBlast", "BossDropperFire.Particle");
        Alias("EnemyFloatFireSpark", "EnemyFireMidFast.Particle");
        Alias("GroundFireSpark", "EnemyFireGround.Particle");

        // Debris ParticleCustom throws.
        Alias("EnemyHumanHead", "ParticleCustom.EnemyHead");
        Alias("EnemyHumanGun", "ParticleCustom.EnemyGun");
        Alias("EnemyHumanLeg", "ParticleCustom.EnemyLegs");
        Alias("EnemySeniorLeg", "ParticleCustom.EnemySeniorLegs");

        // The boss's part slots, and the spawner's names for the pooled soldiers.
        Alias("BossSideLaser", "BossParent.BossSideCylinder");
        Alias("BossOutStone", "BossParent.BossOuterStone");
        Alias("BossOutDropper", "BossParent.BossOuterDropper");
        Alias("EnemyUnarmed", "PlatformSpawner.EnemyHumanUnarmed");
        Alias("EnemyGrenadier", "PlatformSpawner.EnemyHumanGrenadier");
        Alias("EnemyWarrior", "PlatformSpawner.EnemyHumanWarrior");
    }
}
