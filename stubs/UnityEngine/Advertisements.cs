// Stand-in for the Unity Ads service (UnityEngine.Advertisements): ads show at once and are only logged.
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
        // Test setting: when false, no placement is ready.
        public static bool adsAvailable = true;

        // Test setting: the result a shown ad reports.
        public static ShowResult nextResult = ShowResult.Finished;

        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Ad stand-in: Unity Ads initialized for game " + gameId + (testMode ? " (test mode)" : ""));
        }

        /// <summary>
        /// Every placement is ready once the service is initialized, unless ads are unavailable.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return initialized && adsAvailable;
        }

        /// <summary>
        /// The ad runs to its end at once: the callback gets nextResult before Show returns, or
        /// Failed when the placement is not ready.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result;
            if (IsReady(placementId))
            {
                Debug.Log("Ad stand-in: ad for placement " + placementId + " shown");
                result = nextResult;
            }
            else
            {
                Debug.Log("Ad stand-in: placement " + placementId + " not ready, nothing shown");
                result = ShowResult.Failed;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
