// Stand-in for the native dialog plug-in (not its code): NativeDialogs, message boxes and text prompts.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each dialog is recorded in Shown and answered on the next frame through the caller's
/// callback: with the next answer a test queued (QueueAnswer), else with the first button (and,
/// for a prompt, the default text unchanged).
/// </summary>
public class NativeDialogs
{
    public class Dialog
    {
        public bool IsPrompt;
        public string Title;
        public string Message;
        public string DefaultText;
        public string[] Buttons;
        public bool Cancelable;
        public string Hint;
        public bool Numeric;
        public bool ShowKeyboard;
        public int MaxLength;

        /// <summary>
        /// The answer given: the button pressed and (for a prompt) the text entered.
        /// </summary>
        public string Button;
        public string Text;
    }

    private class Answer
    {
        public string Button;
        public string Text;
    }

    private static NativeDialogs instance;

    public static NativeDialogs Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NativeDialogs();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every dialog shown, in order.
    /// </summary>
    public readonly List<Dialog> Shown = new List<Dialog>();

    private readonly Queue<Answer> answers = new Queue<Answer>();

    /// <summary>
    /// Test hook (no game code calls it): the next dialog is answered with this button and, for a
    /// prompt, this text (null keeps the default text).
    /// </summary>
    public void QueueAnswer(string button, string text = null)
    {
        answers.Enqueue(new Answer { Button = button, Text = text });
    }

    public void ShowMessageBox(string title, string message, string[] buttons, bool cancelable, Action<string> onClick)
    {
        Dialog dialog = new Dialog
        {
            Title = title,
            Message = message,
            Buttons = buttons,
            Cancelable = cancelable,
        };
        Respond(dialog);
        if (onClick != null)
        {
            EngineHost.Post(() => onClick(dialog.Button));
        }
    }

    public void ShowPromptMessageBox(string title, string message, string defaultText, string[] buttons, bool cancelable, Action<string, string> onClick, string hint = null, bool numeric = false, bool showKeyboard = true, int maxLength = 0)
    {
        Dialog dialog = new Dialog
        {
            IsPrompt = true,
            Title = title,
            Message = message,
            DefaultText = defaultText,
            Buttons = buttons,
            Cancelable = cancelable,
            Hint = hint,
            Numeric = numeric,
            ShowKeyboard = showKeyboard,
            MaxLength = maxLength,
        };
        Respond(dialog);
        if (onClick != null)
        {
            EngineHost.Post(() => onClick(dialog.Text, dialog.Button));
        }
    }

    private void Respond(Dialog dialog)
    {
        Answer answer = answers.Count > 0 ? answers.Dequeue() : null;
        string defaultButton = dialog.Buttons != null && dialog.Buttons.Length > 0 ? dialog.Buttons[0] : null;
        dialog.Button = answer != null ? answer.Button : defaultButton;
        if (dialog.IsPrompt)
        {
            dialog.Text = answer != null && answer.Text != null ? answer.Text : dialog.DefaultText;
        }
        Shown.Add(dialog);
    }

    internal static void Reset()
    {
        instance = null;
    }
}
