/*
 * Keeps one static table from event name to the delegates registered under it. Both AddListener
 * overloads go through Add, and both RemoveListener overloads go through Remove. Both Broadcast
 * overloads walk a copy of the list. A name stays in the table only while its list is non-empty,
 * which is what IsEventExist reads. Handlers of either signature share the list of their name, and
 * each broadcast picks out its own kind by a type test, so a mismatch is never rejected at
 * registration.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events by name. Listeners take no argument or one argument of a fixed type; a
/// broadcast calls, in the order they were added, the listeners whose signature matches it, and
/// does nothing for an event that has none.
/// </summary>
public static class EventMessenger
{
    /// <summary>
    /// Listeners are keyed by the string value, so a listener added under a literal with the same
    /// text as a constant hears that constant's broadcasts.
    /// </summary>
    public const string EVENT_CASHIER_HISTORY_LOADED = "EVENT_CASHIER_HISTORY_LOADED";
    public const string EVENT_CASHOUT_CANCELED = "EVENT_CASHOUT_CANCELED";
    public const string EVENT_EMAIL_REGISTERED = "EVENT_EMAIL_REGISTERED";
    public const string EVENT_BIRTHDATE_CHANGED = "EVENT_BIRTHDATE_CHANGED";
    public const string EVENT_BONUS_TAKEN = "EVENT_BONUS_TAKEN";
    public const string EVENT_SETTINGS_CLOSED = "EVENT_SETTINGS_CLOSED";
    public const string EVENT_SELECTION_CHANGED = "EVENT_SELECTION_CHANGED";
    public const string EVENT_LINES_CHANGED = "EVENT_LINES_CHANGED";
    public const string EVENT_MAX_BET = "EVENT_MAX_BET";
    public const string EVENT_SPIN = "EVENT_SPIN";
    public const string EVENT_FORCE_STOP = "EVENT_FORCE_STOP";
    public const string EVENT_DOUBLE = "EVENT_DOUBLE";
    public const string EVENT_SHOW_INFO = "EVENT_SHOW_INFO";
    public const string EVENT_AUTOPLAY = "EVENT_AUTOPLAY";
    public const string EVENT_DISABLE_AUTOPLAY = "EVENT_DISABLE_AUTOPLAY";
    public const string EVENT_RESTORE_SLOT_STATE = "EVENT_RESTORE_SLOT_STATE";
    public const string EVENT_BONUS = "EVENT_BONUS";
    public const string EVENT_BONUS_SPIN = "EVENT_BONUS_SPIN";
    public const string EVENT_SPIN_COMPLETE = "EVENT_SPIN_COMPLETE";
    public const string EVENT_DOUBLE_NEXT_STEP = "EVENT_DOUBLE_NEXT_STEP";
    public const string EVENT_SPIN_START = "EVENT_SPIN_START";
    public const string EVENT_WIN = "EVENT_WIN";
    public const string EVENT_WIN_SYMBOLS = "EVENT_WIN_SYMBOLS";
    public const string EVENT_RETURN_FREE_SPIN = "EVENT_RETURN_FREE_SPIN";
    public const string EVENT_CLOSE_FREE_SPIN = "EVENT_CLOSE_FREE_SPIN";
    public const string EVENT_PLAY_WIN_ANIMATION = "EVENT_PLAY_WIN_ANIMATION";
    public const string EVENT_DOUBLE_WIN = "EVENT_DOUBLE_WIN";
    public const string EVENT_DOUBLE_LOSE = "EVENT_DOUBLE_LOSE";
    public const string EVENT_SHOW_WIN_LINES_COMPLETED = "EVENT_SHOW_WIN_LINES_COMPLETED";
    public const string EVENT_NEXT_INFO = "EVENT_NEXT_INFO";
    public const string EVENT_SET_ICON = "EVENT_SET_ICON";
    public const string EVENT_SET_FORCE_STOP_BUTTON = "EVENT_SET_FORCE_STOP_BUTTON";
    public const string EVENT_STOP_REEL = "EVENT_STOP_REEL";
    public const string EVENT_SLOT_CENTERED = "EVENT_SLOT_CENTERED";
    public const string EVENT_HALL_BONUS_POPUP_CLOSED = "EVENT_HALL_BONUS_POPUP_CLOSED";
    public const string EVENT_CLOSE_BONUS_POPUP = "EVENT_CLOSE_BONUS_POPUP";

    /// <summary>
    /// List order is registration order, which is the call order. Adding the same handler twice
    /// keeps both entries, and a broadcast calls it twice.
    /// </summary>
    private static readonly Dictionary<string, List<Delegate>> Listeners = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Action handler)
    {
        // Add ignores a null handler, so it never creates an empty list for the name.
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
            // The cast yields null for an Action<T> registered under the same name, so those are
            // skipped. For example, with one Action and one Action<int> under a name,
            // Broadcast(name) calls only the first.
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
            // T is taken from the call site, so Broadcast(name, 5) uses int and reaches
            // Action<int> listeners but not Action<long> ones.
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
        // The list is created on the first add for a name.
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
        // List.Remove takes out only the first equal delegate, so a handler added twice needs two
        // removals.
        list.Remove(handler);
        // Dropping the emptied list makes IsEventExist turn false once the last listener is gone.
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
        // Because of the copy, a listener removed during a broadcast is still called in that
        // broadcast, and one added during it waits for the next. An unknown name yields an empty
        // list, so the loop does nothing.
        return Listeners.TryGetValue(eventType, out list) ? new List<Delegate>(list) : new List<Delegate>();
    }
}
