using System;
using System.Collections.Generic;

namespace Renraro.DateTimeUtil
{
    /// <summary>
    /// Durations for people to read, e.g. "1 h 2 min 3 sec" or "450 ms".
    /// </summary>
    public static class TimeSpanHelper
    {
        public static string ToDisplay(this TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.FromSeconds(1))
            {
                return $"{(int)timeSpan.TotalMilliseconds} ms";
            }

            var parts = new List<string>();
            if (timeSpan.Days > 0) parts.Add($"{timeSpan.Days} d");
            if (timeSpan.Hours > 0) parts.Add($"{timeSpan.Hours} h");
            if (timeSpan.Minutes > 0) parts.Add($"{timeSpan.Minutes} min");
            if (timeSpan.Seconds > 0) parts.Add($"{timeSpan.Seconds} sec");
            return string.Join(" ", parts);
        }
    }
}
