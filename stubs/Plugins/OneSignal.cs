// Stand-in for the OneSignal push SDK (not its code): OneSignal and its builder, enums, delegates and state types.
using System.Collections.Generic;

public class OSNotificationOpenedResult
{
}

public class OSSubscriptionState
{
    public bool subscribed;
    public string userId;
}

public class OSSubscriptionStateChanges
{
    public OSSubscriptionState to;
}

/// <summary>
/// Records what it is asked: the app id given to StartInit once EndInit ran, and the tags sent.
/// There is no push service, so no notification arrives and the subscription never changes.
/// </summary>
public class OneSignal
{
    public enum LOG_LEVEL
    {
        VERBOSE = 6,
    }

    public enum OSInFocusDisplayOption
    {
        None = 0,
    }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

    public class UnityBuilder
    {
        internal string appID;

        // No notification is ever opened here, so the handler is not kept.
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            return this;
        }

        public void EndInit()
        {
            AppId = appID;
        }
    }

    /// <summary>
    /// The app id of the last finished StartInit..EndInit (null before).
    /// </summary>
    public static string AppId { get; private set; }

    /// <summary>
    /// Every tag sent, by name (the last value wins).
    /// </summary>
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public static OSInFocusDisplayOption inFocusDisplayType { get; set; }

    public static event SubscriptionObservable subscriptionObserver;

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID };
    }

    public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel)
    {
    }

    public static void SendTag(string tagName, string tagValue)
    {
        Tags[tagName] = tagValue;
    }

    public static void SendTags(IDictionary<string, string> tags)
    {
        foreach (KeyValuePair<string, string> tag in tags)
        {
            Tags[tag.Key] = tag.Value;
        }
    }

    internal static void Reset()
    {
        AppId = null;
        subscriptionObserver = null;
        Tags.Clear();
        inFocusDisplayType = default(OSInFocusDisplayOption);
    }
}
