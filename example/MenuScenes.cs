using UnityEngine;

public static partial class Scenes
{
    static void StartScreen() { }

    static void SetupState() { }
}
