// Host control for the NGUI and plug-in stand-ins (not an NGUI or plug-in API): clears their static state.
public static class PluginHost
{
    /// <summary>
    /// Forgets everything the plug-in stand-ins recorded and every queued test answer, unloads the
    /// localization texts and language, and clears NGUI's static "current" controls and toggle
    /// groups. Call it together with EngineHost.Reset.
    /// </summary>
    public static void Reset()
    {
        Prime31.GoogleIAB.Reset();
        Prime31.IAP.Reset();
        OneSignal.Reset();
        AppsFlyer.Reset();
        Facebook.Unity.FB.Reset();
        Facebook.Unity.Settings.FacebookSettings.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        NativeDialogs.Reset();
        NativePicker.Reset();
        UniPasteBoard.Reset();

        Localization.Reset();
        UIToggle.Reset();
        UIProgressBar.current = null;
    }
}
