using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes, as their scene files would lay them out: each builder makes the objects the scene's
/// scripts look up, sets their inspector fields and wires the UI buttons. Missing art is left blank.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Layers();
        Engine.RegisterScene("Splash Screen", SplashScreen);
        Engine.RegisterScene("Start Screen", StartScreen);
        Engine.RegisterScene("Setup State", SetupState);
        Engine.RegisterScene("Play State", PlayState);
    }

    // ---- helpers ----------------------------------------------------------------------------

    public static GameObject Make(string name, Transform parent = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject UI(string name, Transform parent) => Make(name, parent).AddComponent<RectTransform>().gameObject;

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject g = UI(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    // ---- Splash Screen ----------------------------------------------------------------------

    /// <summary>The first scene: GameManager (kept through every load), the camera and the name form.</summary>
    static void SplashScreen()
    {
        GameObject manager = Make("GameManager");
        manager.AddComponent<StateManager>();
        manager.AddComponent<GameData>();
        manager.AddComponent<Leaderboard>();

        Make("Camera").AddComponent<SplashScreenUI>();

        Transform canvas = UI("Canvas", null).transform;
        NameForm form = UI("Name Form", canvas).AddComponent<NameForm>();
        form.NameBox = Label("NameBox", form.transform).gameObject;
        Text placeholder = Label("PlaceholderBox", form.transform, "Enter your name");
        placeholder.color = new Color(0.196f, 0.196f, 0.196f, 0.5f);
        form.PlaceholderBox = placeholder.gameObject;
        Button("Submit", form.transform, form.SubmitName);
    }
}
