// Stand-in for the MasterAudio sound package (DarkTonic.MasterAudio): accepts the calls, plays nothing.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static void PlaySound(string sType) { }
        public static void StopAllOfSound(string sType) { }
        public static void FadeOutAllOfSound(string sType, float fadeTime) { }
        public static void PauseSoundGroup(string sType) { }
    }
}
