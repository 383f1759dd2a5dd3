using System.Globalization;

/// <summary>
/// Number formatting that does not depend on the device culture.
/// </summary>
public static class NumberUtil
{
    /// <summary>
    /// The number as the server reads it: invariant culture, a dot as decimal separator, no group
    /// separators, e.g. 0.5 gives "0.5" and 10 gives "10".
    /// </summary>
    public static string FormatDouble(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Local time of day of a Unix timestamp in seconds, as "HH:mm" (chat message times).
    /// </summary>
    public static string FormatTime(long timestamp)
    {
        return DalveRa.DateUtil.UnixTimestampToDate(timestamp, "HH:mm", true);
    }
}
