using System;
using System.Globalization;

namespace DalveRa
{
    /// <summary>
    /// Unix time (seconds since 1970-01-01 UTC) helpers.
    /// </summary>
    public static class DateUtil
    {
        /// <summary>
        /// The current Unix time in seconds.
        /// </summary>
        public static long GetCurrentTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The timestamp as text in the given format, in the device's local time when local is
        /// true and in UTC otherwise.
        /// </summary>
        public static string UnixTimestampToDate(long timestamp, string format, bool local)
        {
            DateTimeOffset time = DateTimeOffset.FromUnixTimeSeconds(timestamp);
            return (local ? time.ToLocalTime() : time).ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
