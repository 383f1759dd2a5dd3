// Stand-in for the native picker plug-in (not its code): NativePicker, list and date pickers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each picker is answered OK on the next frame: with the next answer a test queued (QueueAnswer),
/// else with the preselected entry or date. A list picker answers the item index (-1 is the add
/// button); a date picker answers the date as whole seconds since 1970-01-01 UTC, which
/// ConvertToDateTime turns back into the date.
/// </summary>
public class NativePicker
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static NativePicker instance;

    public static NativePicker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NativePicker();
            }
            return instance;
        }
    }

    private readonly Queue<long> answers = new Queue<long>();

    /// <summary>
    /// Test hook (no game code calls it): the next picker answers OK with this value.
    /// </summary>
    public void QueueAnswer(long value)
    {
        answers.Enqueue(value);
    }

    public void ShowSimplePicker(Rect rect, string[] items, int selectedItem, string title, string cancelButton, string okButton, string addButton, Action<long> onSelected, Action onCancel)
    {
        Respond(selectedItem, onSelected);
    }

    public void ShowDatePicker(Rect rect, DateTime date, string cancelButton, string okButton, Action<long> onSelected, Action onCancel)
    {
        Respond(ToValue(date), onSelected);
    }

    public void HidePicker()
    {
    }

    /// <summary>
    /// Midnight UTC of the day.
    /// </summary>
    public static DateTime DateTimeForDate(int year, int month, int day)
    {
        return new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc);
    }

    /// <summary>
    /// A date picker's answer (seconds since 1970-01-01 UTC) as a UTC DateTime.
    /// </summary>
    public static DateTime ConvertToDateTime(long value)
    {
        return Epoch.AddSeconds(value);
    }

    private static long ToValue(DateTime date)
    {
        DateTime utc = date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : DateTime.SpecifyKind(date, DateTimeKind.Utc);
        return (long)Math.Floor((utc - Epoch).TotalSeconds);
    }

    private void Respond(long defaultValue, Action<long> onSelected)
    {
        long result = answers.Count > 0 ? answers.Dequeue() : defaultValue;
        if (onSelected != null)
        {
            EngineHost.Post(() => onSelected(result));
        }
    }

    internal static void Reset()
    {
        instance = null;
    }
}
