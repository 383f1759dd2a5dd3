// Stand-in for Unity Ads (not its code): UnityEngine.Advertisements.Advertisement, ShowOptions, ShowResult.
using System;
using System.Collections.Generic;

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
    /// Supported; ready once initialised. Show records the placement (null for the default one)
    /// and on the next frame calls back with NextShowResult, or Failed when not initialised.
    /// </summary>
    public static class Advertisement
    {
        public static string GameId { get; private set; }

        public static bool TestMode { get; private set; }

        /// <summary>
        /// The placements shown, in order (null for the default placement).
        /// </summary>
        public static readonly List<string> Shown = new List<string>();

        /// <summary>
        /// Test hook (no game code sets it): how the next shown ads end. Default Finished.
        /// </summary>
        public static ShowResult NextShowResult = ShowResult.Finished;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            GameId = gameId;
            TestMode = testMode;
        }

        public static bool IsReady()
        {
            return GameId != null;
        }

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
            Shown.Add(placementId);
            ShowResult result = GameId != null ? NextShowResult : ShowResult.Failed;
            if (options != null && options.resultCallback != null)
            {
                Action<ShowResult> callback = options.resultCallback;
                EngineHost.Post(() => callback(result));
            }
        }

        internal static void Reset()
        {
            GameId = null;
            TestMode = false;
            Shown.Clear();
            NextShowResult = ShowResult.Finished;
        }
    }
}
