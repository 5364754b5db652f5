using System;
using System.Globalization;

namespace Renraro.DateTimeUtil
{
    public static class DateTimeExtensions
    {
        /// <summary>The time rounded to the nearest whole second, with the given kind.</summary>
        public static DateTime RoundToSeconds(this DateTime dateTime, DateTimeKind kind)
        {
            var ticks = (dateTime.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond;
            return new DateTime(ticks, kind);
        }

        /// <summary>The time of day with its fraction of a second, e.g. "10:00:01.0000000".</summary>
        public static string ToDisplayTimeOnlyWithTicks(this DateTime dateTime)
        {
            return dateTime.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        }

        public static string ToDisplayTimeOnlyWithTicks(this DateTime? dateTime)
        {
            return dateTime.HasValue ? dateTime.Value.ToDisplayTimeOnlyWithTicks() : "-";
        }
    }
}
