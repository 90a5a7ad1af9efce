// Stand-in for the MasterAudio sound package (DarkTonic.MasterAudio): accepts the calls, plays nothing.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static void PlaySound(string sType, float volumePercentage = 1f) { }
        public static void MuteBus(string busName) { }
        public static void StopAllOfSound(string sType) { }
        public static void FadeOutAllOfSound(string sType, float fadeTime) { }
        public static void PauseSoundGroup(string sType) { }
    }
}

namespace DarkTonic.MasterAudio
{
    /// <summary>Marks a string field as the name of a MasterAudio custom event (an inspector aid).</summary>
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class MasterCustomEventAttribute : System.Attribute { }
}
