// Stand-in for Unity Ads: every placement is ready and a shown ad prints a line and finishes at once; tests can make it not ready or end otherwise.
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
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        // Test hooks.
        public static bool Ready = true;
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady(string placementId)
        {
            return Ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? NextResult : ShowResult.Failed;
            if (result != ShowResult.Failed)
            {
                Debug.Log("Unity Ads: " + placementId + " ad shown");
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        public static void Reset()
        {
            Ready = true;
            NextResult = ShowResult.Finished;
        }
    }
}
