using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Renraro.Scheduling
{
    /// <summary>
    /// A recurrence: which times of a day (by <see cref="Frequency"/>) on which days (by the
    /// day-of-week, month, day-of-month and weekday-occurrence lists), in the schedule's time zone
    /// (UTC if none), not before <see cref="StartTime"/>.
    /// </summary>
    public class Schedule
    {
        /// <summary>How many days ahead <see cref="GetNextDates"/> looks at most.</summary>
        const int maxDaysAhead = 800;

        public Frequency Frequency { get; set; }
        public MonthlySchedulingKind MonthlySchedulingKind { get; set; }
        public int? RecurEveryXSeconds { get; set; }
        public int? RecurEveryXMinutes { get; set; }
        public TimeSpan? MinutelyRunFrom { get; set; }
        public TimeSpan? MinutelyRunTo { get; set; }
        public int? RecurEveryXHours { get; set; }
        public TimeSpan? HourlyRunFrom { get; set; }
        public TimeSpan? HourlyRunTo { get; set; }
        public int? RecurEveryXDays { get; set; }
        public List<DayOfWeek> RunOnlyOnDaysOfWeek { get; set; }
        public List<MonthOfYear> RunOnlyInMonthsOfYear { get; set; }
        public List<int> RunOnlyOnDaysOfMonths { get; set; }
        public List<WeekdayOccurrence> RunOnlyOnWeekdayOccurrences { get; set; }
        public List<DayOfWeek> RunOnlyOnDaysOfWeekInMonth { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public string TimeZone { get; set; }

        [JsonIgnore]
        public DateTime? NextDate
        {
            get
            {
                var next = GetNextDates(TaskHelper.GetUtcNow(), 1);
                return next.Count > 0 ? next[0] : null;
            }
        }

        /// <summary>
        /// A short English description of how the schedule recurs, e.g. "every 15 minutes".
        /// </summary>
        public string ToDescription()
        {
            string at = StartTime.HasValue ? StartTime.Value.ToString("HH:mm") : "00:00";
            switch (Frequency)
            {
                case Frequency.OnlyXSecondsEachDay: return $"every {RecurEveryXSeconds} seconds";
                case Frequency.OnlyXMinutesEachDay:
                case Frequency.RecurEveryXMinutes: return $"every {RecurEveryXMinutes} minutes";
                case Frequency.OnlyXHoursEachDay:
                case Frequency.RecurEveryXHours: return $"every {RecurEveryXHours} hours";
                case Frequency.HourlyMinute: return $"every hour at minute {(StartTime.HasValue ? StartTime.Value.Minute : 0)}";
                case Frequency.DailyHourMinute: return $"every day at {at}";
                case Frequency.ExceptHoursMinute: return $"every hour except at {at}";
                default: return "never";
            }
        }

        /// <summary>
        /// The first <paramref name="count"/> run times (UTC) at or after <paramref name="fromUtc"/>.
        /// </summary>
        public List<DateTime> GetNextDates(DateTime fromUtc, int count)
        {
            var result = new List<DateTime>();
            if (Frequency == Frequency.NONE || count <= 0)
            {
                return result;
            }

            var timeZone = getTimeZone();
            var notBefore = StartTime.HasValue && StartTime.Value.UtcDateTime > fromUtc ? StartTime.Value.UtcDateTime : fromUtc;
            var startLocal = StartTime.HasValue ? TimeZoneInfo.ConvertTime(StartTime.Value, timeZone).DateTime : DateTime.MinValue;
            var notBeforeLocal = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(notBefore, DateTimeKind.Utc), timeZone);
            var day = notBeforeLocal.Date.AddDays(-1);

            for (int i = 0; i <= maxDaysAhead && result.Count < count; i++, day = day.AddDays(1))
            {
                if (!isRunDay(day, startLocal))
                {
                    continue;
                }
                foreach (var timeOfDay in getTimesOfDay(startLocal.TimeOfDay))
                {
                    var local = DateTime.SpecifyKind(day + timeOfDay, DateTimeKind.Unspecified);
                    // Times hours before the start cannot be due (a daylight-saving shift is at most 2 h).
                    if (local < notBeforeLocal.AddHours(-3) || timeZone.IsInvalidTime(local))
                    {
                        continue;
                    }
                    var utc = TimeZoneInfo.ConvertTimeToUtc(local, timeZone);
                    if (utc < notBefore)
                    {
                        continue;
                    }
                    result.Add(utc);
                    if (result.Count >= count)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        TimeZoneInfo getTimeZone()
        {
            if (string.IsNullOrEmpty(TimeZone))
            {
                return TimeZoneInfo.Utc;
            }
            try
            {
                return TimeZoneInfo.FindSystemTimeZoneById(TimeZone);
            }
            catch (TimeZoneNotFoundException)
            {
                return TimeZoneInfo.Utc;
            }
        }

        bool isRunDay(DateTime day, DateTime startLocal)
        {
            if (RunOnlyOnDaysOfWeek != null && RunOnlyOnDaysOfWeek.Count > 0 && !RunOnlyOnDaysOfWeek.Contains(day.DayOfWeek))
            {
                return false;
            }
            if (RunOnlyInMonthsOfYear != null && RunOnlyInMonthsOfYear.Count > 0 && !RunOnlyInMonthsOfYear.Contains((MonthOfYear)day.Month))
            {
                return false;
            }
            switch (MonthlySchedulingKind)
            {
                case MonthlySchedulingKind.DaysOfMonth:
                    if (RunOnlyOnDaysOfMonths == null || !RunOnlyOnDaysOfMonths.Contains(day.Day))
                    {
                        return false;
                    }
                    break;
                case MonthlySchedulingKind.WeekdayOccurrences:
                    if (RunOnlyOnDaysOfWeekInMonth == null || !RunOnlyOnDaysOfWeekInMonth.Contains(day.DayOfWeek))
                    {
                        return false;
                    }
                    var occurrence = (WeekdayOccurrence)((day.Day - 1) / 7 + 1);
                    var isLast = day.AddDays(7).Month != day.Month;
                    if (RunOnlyOnWeekdayOccurrences == null
                        || !(RunOnlyOnWeekdayOccurrences.Contains(occurrence) || (isLast && RunOnlyOnWeekdayOccurrences.Contains(WeekdayOccurrence.Last))))
                    {
                        return false;
                    }
                    break;
            }
            if (Frequency == Frequency.DailyHourMinute && RecurEveryXDays.HasValue && RecurEveryXDays.Value > 1 && startLocal != DateTime.MinValue)
            {
                var days = (int)(day - startLocal.Date).TotalDays;
                if (days < 0 || days % RecurEveryXDays.Value != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The run times within one day, in order, by the frequency; <paramref name="anchor"/> is
        /// the time of day of <see cref="StartTime"/>.
        /// </summary>
        IEnumerable<TimeSpan> getTimesOfDay(TimeSpan anchor)
        {
            var oneDay = TimeSpan.FromDays(1);
            var minuteOfHour = TimeSpan.FromMinutes(anchor.Minutes) + TimeSpan.FromSeconds(anchor.Seconds);
            switch (Frequency)
            {
                case Frequency.OnlyXSecondsEachDay:
                    return every(anchor, TimeSpan.FromSeconds(positive(RecurEveryXSeconds)), null, null);
                case Frequency.OnlyXMinutesEachDay:
                    return every(anchor, TimeSpan.FromMinutes(positive(RecurEveryXMinutes)), MinutelyRunFrom, MinutelyRunTo);
                case Frequency.OnlyXHoursEachDay:
                    return every(anchor, TimeSpan.FromHours(positive(RecurEveryXHours)), HourlyRunFrom, HourlyRunTo);
                case Frequency.RecurEveryXMinutes:
                    return every(minuteOfHour, TimeSpan.FromMinutes(positive(RecurEveryXMinutes)), null, null);
                case Frequency.RecurEveryXHours:
                    return every(minuteOfHour, TimeSpan.FromHours(positive(RecurEveryXHours)), null, null);
                case Frequency.HourlyMinute:
                    return every(minuteOfHour, TimeSpan.FromHours(1), null, null);
                case Frequency.DailyHourMinute:
                    return new[] { anchor };
                case Frequency.ExceptHoursMinute:
                    return every(minuteOfHour, TimeSpan.FromHours(1), null, null)
                        .Where(t => !(HourlyRunFrom.HasValue && HourlyRunTo.HasValue && t >= HourlyRunFrom.Value && t <= HourlyRunTo.Value));
                default:
                    return Enumerable.Empty<TimeSpan>();
            }
        }

        /// <summary>
        /// The times of day that lie a whole number of intervals from the anchor, inside the
        /// optional window.
        /// </summary>
        static IEnumerable<TimeSpan> every(TimeSpan anchor, TimeSpan interval, TimeSpan? windowFrom, TimeSpan? windowTo)
        {
            var first = TimeSpan.FromTicks(anchor.Ticks % interval.Ticks);
            for (var t = first; t < TimeSpan.FromDays(1); t += interval)
            {
                if (windowFrom.HasValue && t < windowFrom.Value) continue;
                if (windowTo.HasValue && t > windowTo.Value) continue;
                yield return t;
            }
        }

        static int positive(int? value)
        {
            if (!value.HasValue || value.Value <= 0)
            {
                throw new TaskException("The schedule's recurrence interval must be greater than 0.");
            }
            return value.Value;
        }
    }
}
