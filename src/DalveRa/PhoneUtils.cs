using System;
using UnityEngine;

namespace DalveRa
{
    /// <summary>
    /// What the game asks of the phone: network state, storage folder, device id, orientation,
    /// the SMS app and short on-screen messages.
    /// </summary>
    public static class PhoneUtils
    {
        private static string _deviceIdentifier;

        /// <summary>
        /// True while the device reaches the internet by any network.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// The app's persistent data folder, where downloaded slot bundles are kept.
        /// </summary>
        public static string GetPhoneDocumentsPath()
        {
            return Application.persistentDataPath;
        }

        /// <summary>
        /// An identifier of this device, the same for the whole run. SessionData keeps the first one
        /// it gets in the prefs, so later runs reuse it.
        /// </summary>
        public static string GetDeviceUniqueIdentifier()
        {
            if (string.IsNullOrEmpty(_deviceIdentifier))
            {
                _deviceIdentifier = Guid.NewGuid().ToString();
            }
            return _deviceIdentifier;
        }

        /// <summary>
        /// Turns the screen to landscape (true), the game's normal orientation, or to portrait
        /// (false).
        /// </summary>
        public static void ChangeOrientation(bool landscape)
        {
            Screen.orientation = landscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        /// <summary>
        /// Opens the phone's SMS app.
        /// </summary>
        public static void OpenSmsDirectory()
        {
            Application.OpenURL("sms:");
        }

        /// <summary>
        /// A short message over the game (a toast); here it goes to the log.
        /// </summary>
        public static void ShowToast(string message, bool isLong = false)
        {
            LogUtil.D(string.Format("[Toast{0}] {1}", isLong ? ", long" : string.Empty, message));
        }
    }
}
