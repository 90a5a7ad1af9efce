using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>How a prefab's body takes part in physics.</summary>
    public enum Body { None, Kinematic, Dynamic, Floating }

    /// <summary>The prefabs and scene objects an inspector field may name, by field name.</summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

    /// <summary>Field names that point at an object of another name, as the scene's inspector did.</summary>
    static readonly Dictionary<string, string> aliases = new Dictionary<string, string>();

    static readonly Material atlas = new Material();

    /// <summary>
    /// A prefab: a blank sprite, an Animator and a ParticleSystem (missing art and effects hold
    /// values only), the collider and body asked for, and the scripts. Registered under key, so
    /// an inspector field of that name points at it.
    /// </summary>
    static GameObject Def(string key, string name, string tag, int layer, Body body, bool trigger, params Type[] scripts)
    {
        GameObject g = Engine.Prefab(() => Part(name, null, tag, layer, body, trigger, scripts));
        named[key] = g;
        return g;
    }

    /// <summary>The states of the object's animator controller that the scripts read: the one it
    /// starts in, and the one each value of the int parameter leads to.</summary>
    static GameObject Controller(GameObject g, string defaultState, string parameter, params (int value, string state)[] states)
    {
        Animator animator = g.GetComponent<Animator>();
        animator.defaultState = defaultState;
        foreach (var (value, state) in states) animator.states[(parameter, value)] = state;
        return g;
    }

    /// <summary>A child part of a prefab, built the same way.</summary>
    static GameObject PrefabPart(string name, GameObject parent, string tag, int layer, Body body, bool trigger, params Type[] scripts) =>
        Engine.Prefab(() => Part(name, parent.transform, tag, layer, body, trigger, scripts));

    /// <summary>A scene object (or, inside Engine.Prefab, a prefab's part), built the same way.</summary>
    static GameObject Part(string name, Transform parent, string tag, int layer, Body body, bool trigger, params Type[] scripts)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.tag = tag;
        g.layer = layer;
        g.AddComponent<SpriteRenderer>().sprite = new Sprite();
        g.AddComponent<Animator>();
        g.AddComponent<ParticleSystem>();
        if (body != Body.None || trigger)
            g.AddComponent<BoxCollider>().isTrigger = trigger;
        if (body != Body.None)
        {
            Rigidbody r = g.AddComponent<Rigidbody>();
            r.isKinematic = body == Body.Kinematic;
            r.useGravity = body == Body.Dynamic;
        }
        foreach (Type t in scripts) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// Sets the inspector fields left empty, as the scene file had them: a GameObject field gets the
    /// prefab or scene object of its name (or alias), a Material the atlas, a Sprite a blank one.
    /// </summary>
    static void Wire(GameObject root)
    {
        foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>(true))
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(b) is UnityEngine.Object o && o != null) continue;
                    string key = aliases.TryGetValue(t.Name + "." + f.Name, out string a) ? a
                        : aliases.TryGetValue(f.Name, out a) ? a : f.Name;
                    if (f.FieldType == typeof(GameObject) && named.TryGetValue(key, out GameObject g)) f.SetValue(b, g);
                    else if (f.FieldType == typeof(Material)) f.SetValue(b, atlas);
                    else if (f.FieldType == typeof(Sprite)) f.SetValue(b, new Sprite());
                }
    }

    static bool prefabsMade;

    /// <summary>Layers the scripts name: the hero's (enemy lasers look for him on it), the assists'
    /// before and after they are picked up; and the layer of the shots of the hero and his assists,
    /// which no script names.</summary>
    const int HeroLayer = 10, PickupLayer = 17, AssistLayer = 18, HeroShotLayer = 11;

    /// <summary>The project's collision matrix: the hero's shots pass through him, each other and his
    /// assists (whose OnTriggerEnter take any "Bullet" tag as a hit).</summary>
    static void Layers()
    {
        foreach (int layer in new[] { HeroLayer, HeroShotLayer, PickupLayer, AssistLayer })
            Physics.IgnoreLayerCollision(HeroShotLayer, layer);
        // The float rises from under the run through the ground (layer 9).
        Physics.IgnoreLayerCollision(FloatLayer, 9);
    }

    /// <summary>The prefabs HeroControl spawns itself: the shield, the warp and frenzy effects.</summary>
    static void DefineHeroPrefabs()
    {
        Controller(Def("HeroShield", "Hero Shield", "Untagged", 0, Body.None, false, typeof(HeroShield)),
            "Hero Shield Activation", "Shield State", (2, "Hero Shield Deactivation"));
        foreach (string key in new[] { "HeroCharge", "HeroArrival", "HeroFrenzyActivated", "HeroDeath" })
            Def(key, key, "Untagged", 0, Body.None, false, typeof(ParticleDestroy));
        Def("SpeedFXWhite", "Speed FX White", "Untagged", 0, Body.None, false);
        foreach (string weapon in new[] { "Basic", "V", "Short", "Double", "Wide", "Laser" })
        {
            aliases["HeroControl.Fire" + weapon] = "HeroFire" + weapon;
            aliases["HeroControl.Fire" + weapon + "Pro"] = "HeroFire" + weapon + "Pro";
        }
    }

    static void PlayState()
    {
        if (!prefabsMade)
        {
            DefineHeroPrefabs();
            DefineLevelPrefabs();
            DefineFoePrefabs();
            prefabsMade = true;
        }
        // The GameManager of this launch, kept through every scene, for the fields that name it.
        named["GameManager"] = GameObject.Find("GameManager");
        foreach (GameObject p in named.Values.ToList()) Wire(p);

        // The pools first: their Awake must run before the spawner's.
        AllObjectPool pools = Make("All Object Pool").AddComponent<AllObjectPool>();

        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<Rigidbody>();
        cam.AddComponent<CameraView>();
        cam.transform.position = new Vector3(2, 4, -10);

        // The ground the run starts on, at the spawner's first height of 4, up to where it builds.
        for (int x = -8; x < 13; x++) Spawned("GroundT4", new Vector3(x, 0, 0));

        Transform canvas = UI("Canvas", null).transform;
        Text gameTime = Label("Game Time", canvas, "0.10m");
        HeroHealth health = UI("Health Bar", canvas).AddComponent<Image>().gameObject.AddComponent<HeroHealth>();
        HeroFuel fuel = UI("Fuel Bar", canvas).AddComponent<Image>().gameObject.AddComponent<HeroFuel>();
        Image healthShadow = UI("Health Shadow", canvas).AddComponent<Image>();
        Image fuelShadow = UI("Fuel Shadow", canvas).AddComponent<Image>();
        BossHealth bossBar = UI("Boss Health", canvas).AddComponent<Image>().gameObject.AddComponent<BossHealth>();
        Image baseBottom = UI("Base Bottom", canvas).AddComponent<Image>();

        GameObject frenzy = Part("Frenzy FX Particle", null, "Untagged", 0, Body.None, false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject layer = Make("Vertical Parallax Capture " + i);
            layer.AddComponent<Rigidbody>().useGravity = false;
            layer.AddComponent<VerticalParallax>();
        }

        GameObject hero = Part("Hero", null, "Hero", HeroLayer, Body.None, false);
        // Unity's least mass: the stomp's and the knock-back's tiny forces are sized for it.
        hero.AddComponent<Rigidbody>().mass = 1e-7f;
        CapsuleCollider capsule = hero.AddComponent<CapsuleCollider>();
        capsule.radius = 0.3f;
        capsule.height = 1f;
        // His reach, a trigger a little larger than his body: what ignores his capsule (enemies,
        // coins, pickups) meets him here, and a shot enters it a step before the capsule.
        BoxCollider reach = hero.AddComponent<BoxCollider>();
        reach.isTrigger = true;
        reach.size = new Vector3(1.2f, 1.2f, 1);
        hero.transform.position = new Vector3(0, 4, 0);
        Part("Hero Gun", hero.transform, "Hero", 0, Body.None, false, typeof(HeroGun));
        Part("Hero Hands", hero.transform, "Hero", 0, Body.None, false, typeof(HeroHands));
        Controller(Part("Hero Head", hero.transform, "Hero", 0, Body.None, false, typeof(HeroHead)),
            "Hero Head Idle", "State", (0, "Hero Head Idle")).GetComponent<Animator>().enabled = false;
        Part("Hero Body", hero.transform, "Hero", 0, Body.None, false, typeof(HeroBody));
        hero.AddComponent<HeroControl>();
        hero.AddComponent<SwipeScript>();
        hero.AddComponent<GhostSprites>();
        HeroControl control = hero.GetComponent<HeroControl>();
        control.cam = cam;
        control.HeroHealthRef = health.gameObject;
        control.HeroFuelRef = fuel.gameObject;
        control.Background = Part("Background", null, "Untagged", 0, Body.None, false);
        control.OverlayCover = Part("Overlay Cover", null, "Untagged", 0, Body.None, false);

        PlatformSpawner spawner = Make("Platform Spawner").AddComponent<PlatformSpawner>();

        // The warp bar's segments are its only children; its end caps sit beside it.
        Transform warpGroup = Make("Warp Bar").transform;
        WarpBar warp = Make("Warp Fill", warpGroup).AddComponent<WarpBar>();
        warp.SpecialBarLeft = Part("Special Bar Left", warpGroup, "Untagged", 5, Body.None, false);
        warp.SpecialBarMid = Part("Special Bar Mid", warpGroup, "Untagged", 5, Body.None, false);
        warp.SpecialBarRight = Part("Special Bar Right", warpGroup, "Untagged", 5, Body.None, false);
        warp.HealthBar = health.gameObject;
        warp.FuelBar = fuel.gameObject;
        warp.HealthShadowBar = healthShadow.gameObject;
        warp.FuelShadowBar = fuelShadow.gameObject;

        PauseButton pause = Button("Pause", canvas, () => { }).gameObject.AddComponent<PauseButton>();
        pause.GetComponent<Button>().onClick.AddListener(pause.OnPauseButton);
        pause.PauseButtonRef = pause.gameObject;
        pause.BaseBottom = baseBottom.gameObject;
        pause.ResumeButtonRef = Button("Resume", canvas, pause.OnResumeButton).gameObject;
        pause.RestartButtonRef = Button("Restart", canvas, pause.OnRestartButton).gameObject;
        pause.SetupButtonRef = Button("Setup", canvas, pause.OnSetupButton).gameObject;
        pause.BackToMenuButtonRef = Button("Back to Menu", canvas, pause.OnBackToMenuButton).gameObject;
        foreach (GameObject b in new[] { pause.ResumeButtonRef, pause.RestartButtonRef, pause.SetupButtonRef, pause.BackToMenuButtonRef })
            b.SetActive(false);
        Button("Skill", canvas, warp.OnSkillButton);

        GameObject overlay = Part("OverlayFX", null, "Untagged", 0, Body.None, false, typeof(PreFX));
        PreFX fx = overlay.GetComponent<PreFX>();
        fx.HealthBarRef = health.gameObject;
        fx.FuelBarRef = fuel.gameObject;
        fx.BossHealthBar = bossBar.gameObject;
        fx.WarpBarRef = warp.gameObject;
        fx.BaseBottom = baseBottom.gameObject;
        fx.GameTimeRef = gameTime.gameObject;
        fx.PlatformSpawnerRef = spawner.gameObject;
        fx.PauseButtonRef = pause.gameObject;
        fx.SpecialBarLeftRef = warp.SpecialBarLeft;
        fx.SpecialBarMidRef = warp.SpecialBarMid;
        fx.SpecialBarRightRef = warp.SpecialBarRight;
        // Game over shows the pause menu's Restart, Setup and Back to Menu buttons.
        fx.RestartButtonRef = pause.RestartButtonRef;
        fx.SetupButtonRef = pause.SetupButtonRef;
        fx.MainMenuButtonRef = pause.BackToMenuButtonRef;
        fx.YesTrialRef = Button("Yes Trial", canvas, fx.ShowRewardedAd).gameObject;
        fx.NoTrialRef = Button("No Trial", canvas, fx.ShowButtons).gameObject;
        fx.TrialNoticeRef = Label("Trial Notice", canvas, "Watch an ad to try the full version?").gameObject;
        foreach (GameObject b in new[] { fx.YesTrialRef, fx.NoTrialRef, fx.TrialNoticeRef }) b.SetActive(false);
        fx.NextScreenBlackLeftFXRef = UI("Next Screen Black Left", canvas).AddComponent<Image>().gameObject;
        fx.NextScreenBlackRightFXRef = UI("Next Screen Black Right", canvas).AddComponent<Image>().gameObject;
        fx.NextScreenBlackFXRef = UI("Next Screen Black", canvas).AddComponent<Image>().gameObject;
        fx.NextScreenGreyFXRef = UI("Next Screen Grey", canvas).AddComponent<Image>().gameObject;
        fx.NextScreenWhiteFXRef = UI("Next Screen White", canvas).AddComponent<Image>().gameObject;
        fx.NextScreenFXRef = UI("Next Screen", canvas).AddComponent<Image>().gameObject;

        foreach (GameObject g in new[] { pools.gameObject, hero, spawner.gameObject, warp.gameObject, overlay }) Wire(g);
        // The senior's missile is fired with no target: its pooled template homes on the hero.
        named["Missile"].GetComponent<TwoDHomingMissiles.FollowFireEnemyController>().mainTarget = hero;
    }

    /// <summary>A placed copy of a prefab, as a scene file holds prefab instances.</summary>
    static GameObject Spawned(string key, Vector3 position) =>
        UnityEngine.Object.Instantiate(named[key], position, Quaternion.identity);
}
