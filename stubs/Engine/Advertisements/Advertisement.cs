// Stands in for UnityEngine.Advertisements (Unity Ads): shows nothing; the result comes from AdsHost.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// Ignores placementId, unlike Unity Ads, which checks readiness per placement.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return AdsHost.Ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            AdsHost.Shown.Add(placementId);
            var result = AdsHost.NextResult;
            EngineHost.Post(() => options?.resultCallback?.Invoke(result));
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
