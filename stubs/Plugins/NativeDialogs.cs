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
        public string Title;
        public string Message;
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
        string button = Respond(title, message, buttons).Button;
        if (onClick != null)
        {
            EngineHost.Post(() => onClick(button));
        }
    }

    public void ShowPromptMessageBox(string title, string message, string defaultText, string[] buttons, bool cancelable, Action<string, string> onClick, string hint = null, bool numeric = false, bool showKeyboard = true, int maxLength = 0)
    {
        Answer answer = Respond(title, message, buttons);
        string text = answer.Text ?? defaultText;
        if (onClick != null)
        {
            EngineHost.Post(() => onClick(text, answer.Button));
        }
    }

    // Records the dialog and gives the queued answer, else the first button with no text.
    private Answer Respond(string title, string message, string[] buttons)
    {
        Shown.Add(new Dialog { Title = title, Message = message });
        if (answers.Count > 0)
        {
            return answers.Dequeue();
        }
        return new Answer { Button = buttons != null && buttons.Length > 0 ? buttons[0] : null };
    }

    internal static void Reset()
    {
        instance = null;
    }
}
