// Replacement for More Effective Coroutines (MovementEffects.Timing): coroutines of IEnumerator<float>
// run once a frame after Update. A yielded value is the game time to resume at
// (Timing.WaitForSeconds), so 0 resumes on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MovementEffects
{
    public static class Timing
    {
        class Routine { public IEnumerator<float> body; public string tag; public float wakeAt; public int wakeFrame; public bool done; }
        static readonly List<Routine> routines = new List<Routine>();
        static float localTime;

        static Timing()
        {
            Engine.AfterUpdate += Update;
            Engine.OnReset += () => { routines.Clear(); localTime = 0; };
        }

        public static float WaitForOneFrame => float.NegativeInfinity;
        public static float WaitForSeconds(float seconds) => localTime + seconds;

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine) => RunCoroutine(coroutine, null);
        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            var r = new Routine { body = coroutine, tag = tag };
            routines.Add(r);
            Step(r);
            return coroutine;
        }

        public static int KillCoroutines(string tag)
        {
            var hit = routines.Where(r => !r.done && r.tag == tag).ToList();
            foreach (var r in hit) r.done = true;
            return hit.Count;
        }

        public static int KillCoroutines()
        {
            int n = routines.Count(r => !r.done);
            foreach (var r in routines) r.done = true;
            return n;
        }

        static void Update()
        {
            localTime += Time.deltaTime;
            foreach (var r in routines.ToList())
                if (!r.done && r.wakeAt <= localTime + 1e-6f && Engine.FrameCount >= r.wakeFrame) Step(r);
            routines.RemoveAll(r => r.done);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
                // A NaN here only waits for the next frame. MEC reserves NaN for its
                // wait-until-done calls.
                r.wakeAt = float.IsNaN(r.body.Current) ? float.MinValue : r.body.Current;
                r.wakeFrame = Engine.FrameCount + 1;
            }
            catch (Exception ex) { r.done = true; Engine.LogException(ex); }
        }
    }
}

/// <summary>MEC's CancelWith: the coroutine ends once the object is inactive or destroyed.</summary>
public static class MECExtensionMethods
{
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        while (gameObject != null && gameObject.activeInHierarchy && coroutine.MoveNext())
            yield return coroutine.Current;
    }
}
