// Stand-in for the native picker plug-in (not its code): NativePicker, list and date pickers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each picker is recorded in Shown and answered on the next frame: with the next answer a test
/// queued (QueueAnswer / QueueCancel), else with OK on the preselected entry or date. A list
/// picker answers the item index (-1 is the add button); a date picker answers the date as whole
/// seconds since 1970-01-01 UTC, which ConvertToDateTime turns back into the date.
/// </summary>
public class NativePicker
{
    public class Picker
    {
        public bool IsDatePicker;
        public Rect Rect;
        public string[] Items;
        public int SelectedItem;
        public DateTime Date;
        public string Title;
        public string CancelButton;
        public string OkButton;
        public string AddButton;

        /// <summary>
        /// The answer given; null when cancelled.
        /// </summary>
        public long? Result;
    }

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

    /// <summary>
    /// Every picker shown, in order.
    /// </summary>
    public readonly List<Picker> Shown = new List<Picker>();

    /// <summary>
    /// How many times HidePicker was called.
    /// </summary>
    public int HideCount { get; private set; }

    private readonly Queue<long?> answers = new Queue<long?>();

    /// <summary>
    /// Test hook (no game code calls it): the next picker answers OK with this value.
    /// </summary>
    public void QueueAnswer(long value)
    {
        answers.Enqueue(value);
    }

    /// <summary>
    /// Test hook (no game code calls it): the next picker is cancelled.
    /// </summary>
    public void QueueCancel()
    {
        answers.Enqueue(null);
    }

    public void ShowSimplePicker(Rect rect, string[] items, int selectedItem, string title, string cancelButton, string okButton, string addButton, Action<long> onSelected, Action onCancel)
    {
        Picker picker = new Picker
        {
            Rect = rect,
            Items = items,
            SelectedItem = selectedItem,
            Title = title,
            CancelButton = cancelButton,
            OkButton = okButton,
            AddButton = addButton,
        };
        Respond(picker, selectedItem, onSelected, onCancel);
    }

    public void ShowDatePicker(Rect rect, DateTime date, string cancelButton, string okButton, Action<long> onSelected, Action onCancel)
    {
        Picker picker = new Picker
        {
            IsDatePicker = true,
            Rect = rect,
            Date = date,
            CancelButton = cancelButton,
            OkButton = okButton,
        };
        Respond(picker, ToValue(date), onSelected, onCancel);
    }

    public void HidePicker()
    {
        HideCount++;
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

    private void Respond(Picker picker, long defaultValue, Action<long> onSelected, Action onCancel)
    {
        picker.Result = answers.Count > 0 ? answers.Dequeue() : defaultValue;
        Shown.Add(picker);
        long? result = picker.Result;
        EngineHost.Post(() =>
        {
            if (result.HasValue)
            {
                if (onSelected != null)
                {
                    onSelected(result.Value);
                }
            }
            else
            {
                if (onCancel != null)
                {
                    onCancel();
                }
            }
        });
    }

    internal static void Reset()
    {
        instance = null;
    }
}
