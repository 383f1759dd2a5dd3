// Stand-in for the AppsFlyer SDK (not its code): AppsFlyer and AppsFlyerTrackerCallbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records what it is asked: the dev key and the tracked events.
/// </summary>
public class AppsFlyer : MonoBehaviour
{
    public static string DevKey { get; private set; }

    /// <summary>
    /// trackEvent calls: event name and value.
    /// </summary>
    public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// trackRichEvent calls: event name and a copy of the values.
    /// </summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> RichEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

    // An iOS setting; the game is a Google Play build.
    public static void setAppID(string appleAppId)
    {
    }

    public static void init(string devKey, string callbackObject)
    {
        DevKey = devKey;
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        Events.Add(new KeyValuePair<string, string>(eventName, eventValue));
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Dictionary<string, string> copy = eventValues != null ? new Dictionary<string, string>(eventValues) : null;
        RichEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, copy));
    }

    internal static void Reset()
    {
        DevKey = null;
        Events.Clear();
        RichEvents.Clear();
    }
}

/// <summary>
/// The receiver of the SDK's messages. The SDK delivers conversion data by calling
/// didReceiveConversionData (a test does it in its place); the project's patched copy hands the
/// data on to callback.
/// </summary>
public class AppsFlyerTrackerCallbacks : MonoBehaviour
{
    public Action<string> callback;

    public void didReceiveConversionData(string conversionData)
    {
        if (callback != null)
        {
            callback(conversionData);
        }
    }
}
