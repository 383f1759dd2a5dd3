// Stand-in for the UniPasteBoard clipboard plug-in (not its code): keeps the clipboard string.
public static class UniPasteBoard
{
    private static string clipBoard = string.Empty;

    public static void SetClipBoardString(string text)
    {
        clipBoard = text ?? string.Empty;
    }

    public static string GetClipBoardString()
    {
        return clipBoard;
    }

    internal static void Reset()
    {
        clipBoard = string.Empty;
    }
}
