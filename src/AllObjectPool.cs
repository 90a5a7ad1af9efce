/*
 * Holds prefab references for backgrounds, terrain, traps, enemies, boss parts, projectiles,
 * effects, debris and pickups, all assigned in the Inspector. Awake calls the CreatePool extension
 * on each one with a fixed count. Other scripts, such as BackDrone, call Spawn and Recycle on
 * prefab references of the same kind. Because the work sits in Awake, the pools are requested
 * before any scene object's Start runs. Their order against other Awake or OnEnable methods that
 * spawn is not fixed.
 */
using UnityEngine;

public class AllObjectPool : MonoBehaviour
{
    /// <summary>
    /// Each field is a prefab reference dragged in through the Inspector. Every field declared here
    /// gets one CreatePool call in Awake, so a new field needs its own call with its own count
    /// added below.
    /// </summary>
    public GameObject Cloud1, Cloud2, Cloud3, Cloud4, Cloud5, CloudBig1, CloudBig2, CloudBig3, CloudBig4, CloudBig5;
    public GameObject MountSpawner, MountL, MountM, MountR, Sun, FarBack1, FarBack2, FarBack3;
    public GameObject BackgroundSpawner, BackgroundSpawner2, GroundT1, GroundT2, GroundT3, GroundT4, GroundT5, GroundT6, GroundT7, GroundT8, GroundRandomT;
    public GameObject WhiteCube, WhiteBig, GroundTop, GroundMid, Bush, Stone1, Stone2, Crate, Chest, BombCrate, Meteor, BombDrop, EnemyTurret, NeedleTrap,
        CannonTrap, FireTrap, LaserBarrier, LaserBarrierChild, Barrier, LaserSpark;
    public GameObject EnemyHuman, EnemyUnarmed, EnemyHumanSenior, EnemyDrone, EnemyWarrior, EnemyGrenadier, EnemyTile, EnemySpider, EnemyDroneCarrier, EnemyFloat;
    public GameObject BossBodyRectangle, BossBodyCee, BossSideLaser, BossSideTurret, BossOutStone, BossOutDropper;
    public GameObject Grenade, HeroFireTextFX, HeroFirePickUp, HeroFireBasic, HeroFireBasicPro, HeroFireV, HeroFireVPro, HeroFireShort, HeroFireShortPro,
        HeroFireDouble, HeroFireDoubleChildren, HeroFireDoublePro, HeroFireDoubleProChildren, HeroFireWide, HeroFireWideChildren, HeroFireWidePro, HeroFireWideProChildren,
        HeroFireLaser, HeroFireLaserPro, HeroFire2, FireSpark, HeroFireParticle, LandSpark, JumpSpark, DashFlash, DashSpark, DashSparkFront, HurtSpark;
    public GameObject AssistDroneFire, AssistLaserFire, EnemyFire, Missile, EnemyGrenade, ReflectedFire, TurretFire, LaserBlade, GroundFire, RedLaser,
        EnemyFloatFire, EnemyFloatFireFollow, EnemyFloatFireFollowSpark, CannonFire1, CannonFire2, CannonFire3, BurningFire, DropperFire, BossLaser, FireWallChild,
        EnemyFloatRay;
    public GameObject BurstSpark, ExplosionFlash, SlashParticle, WarriorSlash, ReflectedSpark, RedChargeSpark, BlueChargeSpark, PuffSpark,
    EnemyFloatFireSpark, BombExplosion, BurningSpark, TargetBox, FloatSpark, GreenCharge, GroundFireSpark;
    public GameObject BombCollider, MissileCollider, TileCollider, DroneCollider, SmokeFX, JetSpark, jetSparkOnce, jetSparkOnce2, jetSparkHalo, DashAttack;
    public GameObject GreenExplosion, GreyExplosion, RedExplosion, BlueExplosion, EnemyHumanGun, EnemyHumanHead, EnemyHumanLeg, EnemyDroneGun, EnemyDroneBody, EnemyDroneRotor,
        EnemySeniorGun, EnemySeniorHead, EnemySeniorLeg, EnemyWarriorHead, EnemyWarriorBlade, EnemySpiderHead, EnemyFloatBody1, EnemyFloatBody2, TrapSmallBody, TrapBigBody,
        TrapOrangeBody;
    public GameObject GoldCoin, GoldCoinBig, GoldCoinSpark, GameLife, GameLifeBig, GameFuel, GameFuelBig, AssistDrone, AssistLaser, AssistPlane, Puff, FallParticle, TileExplosion;
    public GameObject WhiteRight, WhiteLeft;
    private void Awake()
    {
        //BG
        Cloud1.CreatePool(10); Cloud2.CreatePool(10); Cloud3.CreatePool(10); Cloud4.CreatePool(10); Cloud5.CreatePool(10);
        // Ten cloud prefabs across this line and the one above, at 10 each, come to 100 pooled
        // clouds.
        CloudBig1.CreatePool(10); CloudBig2.CreatePool(10); CloudBig3.CreatePool(10); CloudBig4.CreatePool(10); CloudBig5.CreatePool(10);
        MountSpawner.CreatePool(10);
        MountL.CreatePool(3); MountM.CreatePool(3); MountR.CreatePool(3);
        Sun.CreatePool(1); FarBack1.CreatePool(5); FarBack2.CreatePool(5); FarBack3.CreatePool(5);
        BackgroundSpawner.CreatePool(30); BackgroundSpawner2.CreatePool(30);
        // Nine ground tile prefabs, GroundT1 to GroundT8 plus GroundRandomT, at 30 each make 270.
        GroundT1.CreatePool(30); GroundT2.CreatePool(30); GroundT3.CreatePool(30); GroundT4.CreatePool(30); GroundT5.CreatePool(30);
        GroundT6.CreatePool(30); GroundT7.CreatePool(30); GroundT8.CreatePool(30); GroundRandomT.CreatePool(30);
        // WhiteCube at 600 and WhiteBig at 300 are the largest counts in this method. GroundTop
        // and GroundMid follow at 100.
        WhiteCube.CreatePool(600); WhiteBig.CreatePool(300); GroundTop.CreatePool(100); GroundMid.CreatePool(100); Bush.CreatePool(5); Stone1.CreatePool(5); Stone2.CreatePool(5);
        Crate.CreatePool(5); Chest.CreatePool(5); BombCrate.CreatePool(5); Meteor.CreatePool(5); BombDrop.CreatePool(5); EnemyTurret.CreatePool(5); NeedleTrap.CreatePool(10);
        CannonTrap.CreatePool(10); FireTrap.CreatePool(10); LaserBarrier.CreatePool(10); LaserBarrierChild.CreatePool(10); Barrier.CreatePool(10); LaserSpark.CreatePool(10);
        //ENEMY
        EnemyHuman.CreatePool(5); EnemyUnarmed.CreatePool(5); EnemyHumanSenior.CreatePool(5); EnemyDrone.CreatePool(5); EnemyWarrior.CreatePool(5); EnemyGrenadier.CreatePool(5);
        // EnemyTile is the one regular enemy given 10 rather than 5.
        EnemyTile.CreatePool(10);
        EnemySpider.CreatePool(5); EnemyDroneCarrier.CreatePool(5); EnemyFloat.CreatePool(5);
        //BOSS_LEVEL3
        BossBodyRectangle.CreatePool(3); BossBodyCee.CreatePool(3); BossSideLaser.CreatePool(3); BossSideTurret.CreatePool(3); BossOutStone.CreatePool(3); BossOutDropper.CreatePool(3);
        //HERO
        Grenade.CreatePool(5);
        HeroFireTextFX.CreatePool(5);
        DashAttack.CreatePool(3);
        //Hero's Bullets
        HeroFireBasic.CreatePool(20); HeroFireBasicPro.CreatePool(20); HeroFireV.CreatePool(20); HeroFireVPro.CreatePool(20); HeroFireShort.CreatePool(20); HeroFireShortPro.CreatePool(20);
        // The seventeen hero bullet prefabs on the line above and these lines, from HeroFireBasic
        // to HeroFire2, get 20 each, 340 in all. ReflectedFire and HeroFireParticle on the last
        // line are sized on their own.
        HeroFireDouble.CreatePool(20); HeroFireDoubleChildren.CreatePool(20); HeroFireDoublePro.CreatePool(20); HeroFireDoubleProChildren.CreatePool(20); HeroFireWide.CreatePool(20);
        HeroFireWideChildren.CreatePool(20); HeroFireWidePro.CreatePool(20); HeroFireWideProChildren.CreatePool(20); HeroFireLaser.CreatePool(20); HeroFireLaserPro.CreatePool(20);
        HeroFire2.CreatePool(20); ReflectedFire.CreatePool(3); HeroFireParticle.CreatePool(10);
        ReflectedSpark.CreatePool(3);
        //EFFECTS
        DashFlash.CreatePool(3); DashSpark.CreatePool(3); DashSparkFront.CreatePool(3); LandSpark.CreatePool(3); JumpSpark.CreatePool(3); HurtSpark.CreatePool(3);
        // AssistDroneFire and AssistLaserFire get 10 each, while the dash, land, jump and hurt
        // effects on the line above stay at 3.
        AssistDroneFire.CreatePool(10);
        AssistLaserFire.CreatePool(10);
        //ENEMY'S BULLETS
        EnemyFire.CreatePool(50);
        // EnemyFire, on the line above, has 50, the most of any enemy shot. TurretFire and the
        // cannon and float shots use 20.
        TurretFire.CreatePool(20);
        Missile.CreatePool(3); EnemyGrenade.CreatePool(3); LaserBlade.CreatePool(3);
        GroundFire.CreatePool(10); RedLaser.CreatePool(3); EnemyFloatFire.CreatePool(20); EnemyFloatFireFollow.CreatePool(10);
        WarriorSlash.CreatePool(5);
        CannonFire1.CreatePool(20); CannonFire2.CreatePool(20); CannonFire3.CreatePool(20); BurningFire.CreatePool(5); DropperFire.CreatePool(3);
        BossLaser.CreatePool(3);
        FireWallChild.CreatePool(10); FireSpark.CreatePool(10);
        SlashParticle.CreatePool(3);
        RedChargeSpark.CreatePool(3); BlueChargeSpark.CreatePool(3);
        PuffSpark.CreatePool(3);
        EnemyFloatFireSpark.CreatePool(20); EnemyFloatFireFollowSpark.CreatePool(10); EnemyFloatRay.CreatePool(10);
        //BURST
        BurstSpark.CreatePool(10); ExplosionFlash.CreatePool(10); BombExplosion.CreatePool(10); BurningSpark.CreatePool(10);
        TargetBox.CreatePool(20); FloatSpark.CreatePool(5); GreenCharge.CreatePool(5);
        GroundFireSpark.CreatePool(10);
        SmokeFX.CreatePool(5);
        JetSpark.CreatePool(3); jetSparkOnce.CreatePool(3); jetSparkOnce2.CreatePool(3); jetSparkHalo.CreatePool(3);
        // GreenExplosion at 50 is five times each of the other three explosion colours.
        GreenExplosion.CreatePool(50); GreyExplosion.CreatePool(10); RedExplosion.CreatePool(10); BlueExplosion.CreatePool(10);
        // The enemy and trap part prefabs, such as heads, guns, legs, bodies and rotors, get 10
        // each from here down to the trap bodies.
        EnemyHumanGun.CreatePool(10); EnemyHumanHead.CreatePool(10); EnemyHumanLeg.CreatePool(10);
        EnemyDroneGun.CreatePool(10); EnemyDroneBody.CreatePool(10); EnemyDroneRotor.CreatePool(10);
        EnemySeniorGun.CreatePool(10); EnemySeniorHead.CreatePool(10); EnemySeniorLeg.CreatePool(10);
        EnemyWarriorHead.CreatePool(10); EnemyWarriorBlade.CreatePool(10);
        EnemySpiderHead.CreatePool(10);
        EnemyFloatBody1.CreatePool(10); EnemyFloatBody2.CreatePool(10);
        TrapSmallBody.CreatePool(10); TrapBigBody.CreatePool(10); TrapOrangeBody.CreatePool(10);
        // The four collider prefabs also get 10 each.
        BombCollider.CreatePool(10); MissileCollider.CreatePool(10); TileCollider.CreatePool(10); DroneCollider.CreatePool(10);
        //COLLECTABLES
        GoldCoin.CreatePool(50); GoldCoinBig.CreatePool(20); GoldCoinSpark.CreatePool(50);
        // GoldCoin and GoldCoinSpark on the line above are both 50. The life and fuel pickups,
        // small and big, are 10 each.
        GameLife.CreatePool(10); GameLifeBig.CreatePool(10); GameFuel.CreatePool(10); GameFuelBig.CreatePool(10);
        HeroFirePickUp.CreatePool(5);
        Puff.CreatePool(3); FallParticle.CreatePool(5);
        TileExplosion.CreatePool(50);
        AssistDrone.CreatePool(5); AssistLaser.CreatePool(5); AssistPlane.CreatePool(5);
        WhiteLeft.CreatePool(5);
        WhiteRight.CreatePool(5);
    }
}
