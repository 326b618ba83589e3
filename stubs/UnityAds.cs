// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; a rewarded video "plays" as one
// printed line and ends with the result a test has set, Finished unless set otherwise.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>How the next video ends; only a test sets it to Skipped or Failed.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId) => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Video " + placementId + " plays: " + result);
            options.resultCallback(result);
        }
    }
}
