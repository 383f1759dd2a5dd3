using UnityEngine;

/// <summary>
/// Writes the game's log lines through the engine's Debug log. A context object, when given, puts
/// its type name in front of the message, e.g. "[PopupManager] Popup [Setting] was opened.".
/// </summary>
public static class LogUtil
{
    /// <summary>
    /// Debug message.
    /// </summary>
    public static void D(object message)
    {
        Debug.Log(message);
    }

    public static void D(object context, object message)
    {
        Debug.Log(WithContext(context, message));
    }

    /// <summary>
    /// Information message.
    /// </summary>
    public static void I(object context, object message)
    {
        Debug.Log(WithContext(context, message));
    }

    /// <summary>
    /// Warning message.
    /// </summary>
    public static void W(object context, object message)
    {
        Debug.LogWarning(WithContext(context, message));
    }

    /// <summary>
    /// Error message. An exception is written with its stack trace (its ToString).
    /// </summary>
    public static void E(object message)
    {
        Debug.LogError(message);
    }

    public static void E(object context, object message)
    {
        Debug.LogError(WithContext(context, message));
    }

    /// <summary>
    /// Error message about one object of the scene, which the log entry points to.
    /// </summary>
    public static void E(object context, object message, Object go)
    {
        Debug.LogError(WithContext(context, message), go);
    }

    private static string WithContext(object context, object message)
    {
        if (context == null)
        {
            return message == null ? "null" : message.ToString();
        }
        return string.Format("[{0}] {1}", context.GetType().Name, message);
    }
}
