// Stand-in for Unity Ads (not its code): UnityEngine.Advertisements.Advertisement, ShowOptions, ShowResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// Supported; ready once initialised. Show calls back on the next frame: Finished, or Failed
    /// when not initialised.
    /// </summary>
    public static class Advertisement
    {
        public static string GameId { get; private set; }

        public static bool isSupported
        {
            get { return true; }
        }

        /// <summary>
        /// This stub ignores testMode; Unity Ads serves test ads when it is set.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            GameId = gameId;
        }

        public static bool IsReady()
        {
            return GameId != null;
        }

        /// <summary>
        /// This stub ignores the placement id; Unity Ads reports readiness for each placement.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return GameId != null;
        }

        public static void Show(ShowOptions options)
        {
            Show(null, options);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = GameId != null ? ShowResult.Finished : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
            {
                Action<ShowResult> callback = options.resultCallback;
                EngineHost.Post(() => callback(result));
            }
        }

        internal static void Reset()
        {
            GameId = null;
        }
    }
}
