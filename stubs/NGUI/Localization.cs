// Stand-in for NGUI (not NGUI's code): Localization, keyed texts per language loaded from a CSV.
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The CSV has NGUI's shape: the first row is "KEY,Language1,Language2,...", each further row a
/// key and its text in each language. Fields may be quoted ("" is a quote inside a quoted field,
/// and a quoted field may span lines).
/// </summary>
public static class Localization
{
    private static string[] mLanguages = new string[0];
    private static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    private static string mLanguage;

    /// <summary>
    /// Raised when the language or the loaded texts change (UILocalize listens).
    /// </summary>
    internal static event Action onLocalize;

    /// <summary>
    /// The languages of the loaded CSV, in its column order (empty before any is loaded).
    /// </summary>
    public static string[] knownLanguages
    {
        get { return mLanguages; }
    }

    /// <summary>
    /// The language last set; until one is set, the first loaded language (or "English").
    /// </summary>
    public static string language
    {
        get
        {
            if (mLanguage != null)
            {
                return mLanguage;
            }
            return mLanguages.Length > 0 ? mLanguages[0] : "English";
        }
        set
        {
            if (mLanguage == value)
            {
                return;
            }
            mLanguage = value;
            Notify();
        }
    }

    /// <summary>
    /// The text of the key in the current language. An empty text falls back to the first
    /// language's. Without a loaded text (unknown key or language) the key itself comes back.
    /// </summary>
    public static string Get(string key, bool warnIfMissing = true)
    {
        if (key == null)
        {
            return null;
        }
        int index = Array.IndexOf(mLanguages, language);
        string[] values;
        if (index >= 0 && mDictionary.TryGetValue(key, out values))
        {
            string text = index < values.Length ? values[index] : null;
            if (string.IsNullOrEmpty(text) && values.Length > 0)
            {
                text = values[0];
            }
            if (text != null)
            {
                return text;
            }
        }
        return key;
    }

    public static bool LoadCSV(byte[] bytes, bool merge = false)
    {
        return bytes != null && LoadText(Encoding.UTF8.GetString(bytes), merge);
    }

    /// <summary>
    /// Without merge the loaded texts replace what was there; with merge, languages and keys are
    /// added to it and the CSV's values win.
    /// </summary>
    private static bool LoadText(string text, bool merge)
    {
        List<List<string>> rows = ParseCsv(text ?? string.Empty);
        if (rows.Count == 0 || rows[0].Count < 2)
        {
            return false;
        }

        List<string> languages = merge ? new List<string>(mLanguages) : new List<string>();
        Dictionary<string, string[]> dictionary = merge
            ? new Dictionary<string, string[]>(mDictionary)
            : new Dictionary<string, string[]>();

        List<string> header = rows[0];
        int[] columnToLanguage = new int[header.Count];
        for (int col = 1; col < header.Count; col++)
        {
            int index = languages.IndexOf(header[col]);
            if (index < 0)
            {
                languages.Add(header[col]);
                index = languages.Count - 1;
            }
            columnToLanguage[col] = index;
        }

        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count < 2 || string.IsNullOrEmpty(row[0]))
            {
                continue;
            }
            string[] values;
            if (!dictionary.TryGetValue(row[0], out values))
            {
                values = new string[languages.Count];
            }
            else if (values.Length < languages.Count)
            {
                Array.Resize(ref values, languages.Count);
            }
            for (int col = 1; col < row.Count && col < header.Count; col++)
            {
                values[columnToLanguage[col]] = row[col];
            }
            dictionary[row[0]] = values;
        }

        mLanguages = languages.ToArray();
        mDictionary = dictionary;
        Notify();
        return true;
    }

    private static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool rowHasData = false;

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                rowHasData = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
                rowHasData = true;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                if (rowHasData || field.Length > 0)
                {
                    row.Add(field.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                field.Clear();
                rowHasData = false;
            }
            else if (c != '\uFEFF')
            {
                field.Append(c);
                rowHasData = true;
            }
        }
        if (rowHasData || field.Length > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }

    private static void Notify()
    {
        Action handler = onLocalize;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Back to nothing loaded and no language set (PluginHost.Reset).
    /// </summary>
    internal static void Reset()
    {
        mLanguages = new string[0];
        mDictionary = new Dictionary<string, string[]>();
        mLanguage = null;
    }
}
