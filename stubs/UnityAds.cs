// Stand-in for the Unity Ads SDK: an ad "shows" at once and reports its result to the caller.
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
        // Answers a test can change; nothing else sets them.
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Ad shown (zone " + (zoneId ?? "default") + "): " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
