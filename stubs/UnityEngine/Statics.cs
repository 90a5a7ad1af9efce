// Stand-in for Unity's static services (UnityEngine): Time, Input, PlayerPrefs (kept in a file in
// the working folder), Debug, Application, GUI and Screen. Input is what the host set for the frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }

        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
        }
        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = 0.02f; deltaTime = time = unscaledDeltaTime = unscaledTime = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static readonly List<Touch> touchList = new List<Touch>();

        /// <summary>Host: a touch for this frame.</summary>
        public static void SetTouch(Touch touch) => touchList.Add(touch);
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];

        /// <summary>Host: the key is pressed this frame and released at its end.</summary>
        public static void PressKey(string key) => down.Add(key.ToLowerInvariant());

        public static bool anyKeyDown => down.Count > 0;
        public static bool GetKeyDown(string key) => down.Contains(key);
        public static bool GetKeyUp(string key) => up.Contains(key);

        internal static void EndFrame()
        {
            touchList.Clear();
            up.Clear();
            up.UnionWith(down);
            down.Clear();
        }
        internal static void Reset() { down.Clear(); up.Clear(); touchList.Clear(); }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file the values are kept in, in the working folder, as a phone keeps them.</summary>
        public const string FileName = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values =>
            values ??= File.Exists(FileName)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName))
                : new Dictionary<string, JsonElement>();

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FileName, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) File.WriteAllText(FileName, JsonSerializer.Serialize(values));
        }
        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
            File.Delete(FileName);
        }
        /// <summary>Host: forget what is in memory, so the next read comes from the file (a relaunch).</summary>
        public static void Reload() => values = null;
        /// <summary>
        /// Empty here because every Set and DeleteKey already writes the file. Unity's Save writes
        /// changed preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Always Android here, whatever machine runs it. Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, so no button is ever clicked.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }
}
