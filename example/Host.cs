using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The player's side: launches the game and turns each command into input and frames.</summary>
public static class Host
{
    /// <summary>A launch of the app: the engine starts empty, keeps the PlayerPrefs file and loads the first scene.</summary>
    public static void Launch()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        Scenes.Register();
        Engine.LoadScene("Splash Screen");
        Engine.Frame();
    }

    /// <summary>Runs one command line; returns false when it is not understood.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Button button = GameObject.Find(arg)?.GetComponent<Button>();
                if (button == null || !button.Press()) Console.WriteLine("no button to press: " + arg);
                Engine.Frame();
                return true;
            case "type":
                string[] field = arg.Split(' ', 2);
                Text text = GameObject.Find(field[0])?.GetComponent<Text>();
                if (text == null) Console.WriteLine("no text field: " + field[0]);
                else text.text = field.Length > 1 ? field[1] : "";
                Engine.Frame();
                return true;
            case "key":
                Input.PressKey(arg);
                Engine.Frame();
                return true;
            case "tap":
                Touch(TouchPhase.Began, Vector2.zero);
                Touch(TouchPhase.Ended, Vector2.zero);
                return true;
            case "hold":
                Touch(TouchPhase.Began, Vector2.zero);
                for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0; i--)
                    Touch(TouchPhase.Stationary, Vector2.zero);
                Touch(TouchPhase.Ended, Vector2.zero);
                return true;
            case "swipe":
                Vector2 step;
                switch (arg)
                {
                    case "up": step = Vector2.up; break;
                    case "down": step = Vector2.down; break;
                    case "left": step = Vector2.left; break;
                    case "right": step = Vector2.right; break;
                    default: Console.WriteLine("swipe up, down, left or right"); return false;
                }
                Touch(TouchPhase.Began, Vector2.zero);
                for (int i = 0; i < SwipeFrames; i++) Touch(TouchPhase.Moved, step * SwipeStep);
                Touch(TouchPhase.Ended, Vector2.zero);
                return true;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "show":
                Show();
                return true;
            default:
                Console.WriteLine("unknown command: " + line);
                return false;
        }
    }

    /// <summary>A swipe: the finger moves SwipeStep pixels a frame for SwipeFrames frames.</summary>
    const float SwipeStep = 60f;
    const int SwipeFrames = 4;
    static Vector2 finger;

    /// <summary>One frame with one finger on the screen, from its centre.</summary>
    static void Touch(TouchPhase phase, Vector2 delta)
    {
        if (phase == TouchPhase.Began) finger = new Vector2(Screen.width / 2f, Screen.height / 2f);
        finger += delta;
        Input.SetTouch(new Touch { fingerId = 0, position = finger, deltaPosition = delta, phase = phase });
        Engine.Frame();
    }

    /// <summary>Prints the loaded scene and every active text, by object name.</summary>
    public static void Show()
    {
        Console.WriteLine("scene: " + Application.loadedLevelName);
        foreach (Text t in Engine.Objects().Select(g => g.GetComponent<Text>()).Where(t => t != null && t.isActiveAndEnabled))
            Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", "\\n"));
    }
}
