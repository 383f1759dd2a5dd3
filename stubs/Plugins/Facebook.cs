// Stand-in for the Facebook SDK for Unity (not its code): Facebook.Unity.FB, its delegates, and FacebookSettings.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>
    /// Init finishes on the next frame: IsInitialized turns true and the init callback runs.
    /// ActivateApp is counted.
    /// </summary>
    public static class FB
    {
        public static string GraphApiVersion { get; set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// How many times ActivateApp was called.
        /// </summary>
        public static int ActivateAppCount { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            EngineHost.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void ActivateApp()
        {
            ActivateAppCount++;
        }

        internal static void Reset()
        {
            GraphApiVersion = null;
            IsInitialized = false;
            ActivateAppCount = 0;
        }
    }
}

namespace Facebook.Unity.Settings
{
    public class FacebookSettings : UnityEngine.Object
    {
        public static List<string> AppIds { get; set; } = new List<string>();

        internal static void Reset()
        {
            AppIds = new List<string>();
        }
    }
}
