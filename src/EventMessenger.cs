using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events by name. Listeners take no argument or one argument of a fixed type; a
/// broadcast calls, in the order they were added, the listeners whose signature matches it, and
/// does nothing for an event that has none.
/// </summary>
public static class EventMessenger
{
    public const string EVENT_1 = "EVENT_1";
    public const string EVENT_2 = "EVENT_2";
    public const string EVENT_3 = "EVENT_3";
    public const string EVENT_4 = "EVENT_4";
    public const string EVENT_5 = "EVENT_5";
    public const string EVENT_6 = "EVENT_6";
    public const string EVENT_7 = "EVENT_7";
    public const string EVENT_8 = "EVENT_8";
    public const string EVENT_9 = "EVENT_9";
    public const string EVENT_10 = "EVENT_10";
    public const string EVENT_11 = "EVENT_11";
    public const string EVENT_12 = "EVENT_12";
    public const string EVENT_13 = "EVENT_13";
    public const string EVENT_14 = "EVENT_14";
    public const string EVENT_15 = "EVENT_15";
    public const string EVENT_16 = "EVENT_16";
    public const string EVENT_17 = "EVENT_17";
    public const string EVENT_18 = "EVENT_18";
    public const string EVENT_19 = "EVENT_19";
    public const string EVENT_20 = "EVENT_20";
    public const string EVENT_21 = "EVENT_21";
    public const string EVENT_22 = "EVENT_22";
    public const string EVENT_23 = "EVENT_23";
    public const string EVENT_24 = "EVENT_24";
    public const string EVENT_25 = "EVENT_25";
    public const string EVENT_26 = "EVENT_26";
    public const string EVENT_27 = "EVENT_27";
    public const string EVENT_28 = "EVENT_28";
    public const string EVENT_29 = "EVENT_29";
    public const string EVENT_30 = "EVENT_30";
    public const string EVENT_31 = "EVENT_31";
    public const string EVENT_32 = "EVENT_32";
    public const string EVENT_33 = "EVENT_33";
    public const string EVENT_34 = "EVENT_34";
    public const string EVENT_35 = "EVENT_35";
    public const string EVENT_CLOSE_BONUS_POPUP = "EVENT_CLOSE_BONUS_POPUP";

    private static readonly Dictionary<string, List<Delegate>> Listeners = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Action handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Add(eventType, handler);
    }

    /// <summary>
    /// Removes one registration of the handler; nothing happens when it is not registered.
    /// </summary>
    public static void RemoveListener(string eventType, Action handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        Remove(eventType, handler);
    }

    /// <summary>
    /// True while the event has at least one listener.
    /// </summary>
    public static bool IsEventExist(string eventType)
    {
        return Listeners.ContainsKey(eventType);
    }

    public static void Broadcast(string eventType)
    {
        foreach (Delegate listener in Snapshot(eventType))
        {
            var action = listener as Action;
            if (action != null)
            {
                action();
            }
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        foreach (Delegate listener in Snapshot(eventType))
        {
            var action = listener as Action<T>;
            if (action != null)
            {
                action(arg1);
            }
        }
    }

    private static void Add(string eventType, Delegate handler)
    {
        if (handler == null)
        {
            return;
        }
        List<Delegate> list;
        if (!Listeners.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            Listeners.Add(eventType, list);
        }
        list.Add(handler);
    }

    private static void Remove(string eventType, Delegate handler)
    {
        List<Delegate> list;
        if (handler == null || !Listeners.TryGetValue(eventType, out list))
        {
            return;
        }
        list.Remove(handler);
        if (list.Count == 0)
        {
            Listeners.Remove(eventType);
        }
    }

    /// <summary>
    /// A copy of the event's listeners, so a listener may add or remove listeners while it runs.
    /// </summary>
    private static List<Delegate> Snapshot(string eventType)
    {
        List<Delegate> list;
        return Listeners.TryGetValue(eventType, out list) ? new List<Delegate>(list) : new List<Delegate>();
    }
}
