/*
 * Wraps Unity Ads in static calls. Init registers the game with the ads service only in offline or
 * non-real sessions, and only where the platform supports ads. CanShowAd later plays an ad from
 * the default zone or a named zone if one is ready. AdCallbackHandler receives each playback
 * result and logs it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager {

    private static string gameID;
    private static System.Action<ShowResult> action;

	public static void Init () {
        // Ads are set up only when the session is offline or not in real mode, so a real online
        // session leaves them uninitialized.
        if (SessionData.Instance.IsOfflineMode || !SessionData.Instance.IsRealMode)
        {
            bool testMode = false;
            gameID = "YOUR_UNITY_ADS_GAME_ID";

            if (Advertisement.isSupported)
            {
                Advertisement.Initialize(gameID, testMode);
            }
        }
	}

    public static void ShowAd()
    {
        // Shows an ad from the default zone and discards the bool that tells whether one was
        // shown.
        CanShowAd(string.Empty);
    }

    /// <summary>
    /// Returns true only when ads are supported and the chosen zone has an ad ready. A null or
    /// empty zone selects the default one. When it returns true it has also started showing the ad.
    /// </summary>
    public static bool CanShowAd(string zone = "")
    {
        if (Advertisement.isSupported)
        {
            ShowOptions options = new ShowOptions { resultCallback = AdCallbackHandler };

            if (string.IsNullOrEmpty(zone))
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show(options);
                    return true;
                }
            }
            else
            {
                if (Advertisement.IsReady(zone))
                {
                    Advertisement.Show(zone, options);
                    return true;
                }
            }
        }

        return false;
    }

    private static void AdCallbackHandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                LogUtil.D("Ad Finished.");
                break;
            case ShowResult.Skipped:
                LogUtil.D("Ad skipped.");
                break;
            case ShowResult.Failed:
                LogUtil.D("AD failed");
                break;
        }
    }
}
