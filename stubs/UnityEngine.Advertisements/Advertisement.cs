// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and reports
// ShowResult.Finished at once, unless a test's own call says otherwise (ReadyForTest,
// ResultForTest; Engine.Reset puts them back).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>For tests only: whether an ad is ready, and how a shown ad ends.</summary>
        public static bool ReadyForTest = true;
        public static ShowResult ResultForTest = ShowResult.Finished;

        static Advertisement()
        {
            Engine.OnReset += () => { ReadyForTest = true; ResultForTest = ShowResult.Finished; };
        }

        public static bool IsReady(string placementId) => ReadyForTest;
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            options?.resultCallback?.Invoke(ResultForTest);
        }
    }
}
