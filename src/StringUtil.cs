using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// String helpers: money, phone and card formats, and text forms of collections for logs.
/// </summary>
public static class StringUtil
{
    /// <summary>
    /// Money as shown in the game: groups of three digits split by a space, two decimals only when
    /// the sum has a fractional part, e.g. 1000 gives "1 000" and 12.5 gives "12.50". With
    /// withCurrency the session currency's symbol follows: "1 000 ₽" or "12.50 $".
    /// </summary>
    public static string FormatMoney(this double money, bool withCurrency = true)
    {
        var format = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "." };
        string text = money.ToString(money == Math.Floor(money) ? "#,0" : "#,0.00", format);
        if (!withCurrency)
        {
            return text;
        }
        return text + " " + (SessionData.Instance.IsUSD ? Constants.SymbolUSD : Constants.SymbolRUB);
    }

    /// <summary>
    /// Money in the foreign ("burzh") style: comma thousands, up to two decimals, no currency, e.g.
    /// 1500 gives "1,500".
    /// </summary>
    public static string FormatMoneyBurzh(double money)
    {
        return money.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A Russian mobile number in the display form "7 (916) 123-4567" (Constants.MobileHint). Any
    /// text that Constants.MobilePhoneRegexp accepts works, e.g. "+7 916 123-45-67",
    /// "89161234567" or "9161234567". Null when the text holds no such number.
    /// </summary>
    public static string FormatMobile(string s)
    {
        string digits = MobileDigits(s);
        if (digits == null)
        {
            return null;
        }
        return string.Format("7 ({0}) {1}-{2}", digits.Substring(0, 3), digits.Substring(3, 3), digits.Substring(6, 4));
    }

    /// <summary>
    /// A mobile number as sent to the server and kept in lists: "7" and the ten digits, e.g.
    /// "79161234567". Empty when the text holds no number.
    /// </summary>
    public static string ShortMobile(string s)
    {
        string digits = MobileDigits(s);
        return digits == null ? string.Empty : "7" + digits;
    }

    /// <summary>
    /// A card number in groups of four ("xxxx xxxx xxxx xxxx", Constants.CardHint). Null when the
    /// digits are not a card number by Constants.CardRegexp.
    /// </summary>
    public static string FormatCreditCard(string s)
    {
        string digits = OnlyDigit(s);
        if (!Regex.IsMatch(digits, Constants.CardRegexp))
        {
            return null;
        }
        var result = new StringBuilder();
        for (int i = 0; i < digits.Length; i++)
        {
            if (i > 0 && i % 4 == 0)
            {
                result.Append(' ');
            }
            result.Append(digits[i]);
        }
        return result.ToString();
    }

    /// <summary>
    /// A card number as sent to the server: its digits only.
    /// </summary>
    public static string ShortCreditCard(string s)
    {
        return OnlyDigit(s);
    }

    /// <summary>
    /// The digits of the text, in order; empty for null.
    /// </summary>
    public static string OnlyDigit(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }
        return new string(s.Where(char.IsDigit).ToArray());
    }

    /// <summary>
    /// "a,b,c" for the items joined by the separator; "null" for no list.
    /// </summary>
    public static string List2Str<T>(this IList<T> list, string separator)
    {
        if (list == null)
        {
            return "null";
        }
        return string.Join(separator, list.Select(item => item == null ? "null" : item.ToString()));
    }

    /// <summary>
    /// "[1,2,3]" for the items; "null" for no array.
    /// </summary>
    public static string Array2Str<T>(this T[] arr)
    {
        if (arr == null)
        {
            return "null";
        }
        return "[" + string.Join(",", arr.Select(item => item == null ? "null" : item.ToString())) + "]";
    }

    /// <summary>
    /// "{key: value, key: value}"; "null" for no dictionary.
    /// </summary>
    public static string Dic2Str<K, V>(this IDictionary<K, V> dic)
    {
        if (dic == null)
        {
            return "null";
        }
        return "{" + string.Join(", ", dic.Select(pair => string.Format("{0}: {1}", pair.Key, pair.Value == null ? "null" : pair.Value.ToString()))) + "}";
    }

    /// <summary>
    /// The bytes as lower-case hex, two characters per byte.
    /// </summary>
    public static string BytesToString(byte[] bytes)
    {
        var result = new StringBuilder(bytes.Length * 2);
        foreach (byte b in bytes)
        {
            result.Append(b.ToString("x2"));
        }
        return result.ToString();
    }

    /// <summary>
    /// The UTF-8 text of a base64 string. Text that is not base64, or whose bytes are not UTF-8
    /// text (e.g. "None"), is returned as it is.
    /// </summary>
    public static string FromBase64(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        try
        {
            return new UTF8Encoding(false, true).GetString(Convert.FromBase64String(s));
        }
        catch (Exception e) when (e is FormatException || e is DecoderFallbackException)
        {
            return s;
        }
    }

    /// <summary>
    /// JSON text with its \uXXXX escapes turned back into characters, for readable logs.
    /// </summary>
    public static string DecodeJson(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return s;
        }
        return Regex.Replace(s, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }

    /// <summary>
    /// The ten digits after the optional country prefix, or null when there is no number.
    /// </summary>
    private static string MobileDigits(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }
        Match match = Regex.Match(s, Constants.MobilePhoneRegexp);
        if (!match.Success)
        {
            return null;
        }
        return OnlyDigit(match.Groups[2].Value);
    }
}
