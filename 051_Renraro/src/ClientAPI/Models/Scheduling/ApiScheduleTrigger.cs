using Renraro.Scheduling;
using System;
using System.Collections.Generic;
using TimeZoneConverter;

namespace Renraro.ClientAPI.Models.Scheduling
{
    /// <summary>
    /// Class responsible for API models related to Schedule Trigger.
    /// </summary>
    public class ApiScheduleTrigger
    {
        /// <summary>
        /// Gets or sets the scheduling frequency.
        /// </summary>
        public Frequency Frequency;

        /// <summary>
        /// Gets or sets the monthly scheduling kind.
        /// </summary>
        public MonthlySchedulingKind MonthlySchedulingKind;

        /// <summary>
        /// Gets or sets the recurring interval in seconds.
        /// </summary>
        public int? RecurEveryXSeconds;

        /// <summary>
        /// Gets or sets the recurring interval in minutes.
        /// </summary>
        public int? RecurEveryXMinutes;

        /// <summary>
        /// Gets or sets the start time for minutely schedules.
        /// </summary>
        public TimeSpan? MinutelyRunFrom;

        /// <summary>
        /// Gets or sets the end time for minutely schedules.
        /// </summary>
        public TimeSpan? MinutelyRunTo;

        /// <summary>
        /// Gets or sets the recurring interval in hours.
        /// </summary>
        public int? RecurEveryXHours;

        /// <summary>
        /// Gets or sets the start time for hourly schedules.
        /// </summary>
        public TimeSpan? HourlyRunFrom;

        /// <summary>
        /// Gets or sets the end time for hourly schedules.
        /// </summary>
        public TimeSpan? HourlyRunTo;

        /// <summary>
        /// Gets or sets the recurring interval in days.
        /// </summary>
        public int? RecurEveryXDays;

        /// <summary>
        /// Gets or sets the list of days of the week on which the schedule should run.
        /// </summary>
        public List<DayOfWeek> RunOnlyOnDaysOfWeek;

        /// <summary>
        /// Gets or sets the list of months of the year in which the schedule should run.
        /// </summary>
        public List<MonthOfYear> RunOnlyInMonthsOfYear;

        /// <summary>
        /// Gets or sets the list of days of the month on which the schedule should run.
        /// </summary>
        public List<int> RunOnlyOnDaysOfMonths;

        /// <summary>
        /// Gets or sets the list of weekday occurrences on which the schedule should run.
        /// </summary>
        public List<WeekdayOccurrence> RunOnlyOnWeekdayOccurrences;

        /// <summary>
        /// Gets or sets the list of days of the week within a month on which the schedule should run.
        /// </summary>
        public List<DayOfWeek> RunOnlyOnDaysOfWeekInMonth;

        /// <summary>
        /// Gets or sets the start date and time for the schedule.
        /// </summary>
        public DateTimeOffset? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the starting minute for trigger execution.
        /// </summary>
        public int? StartMinute { get; set; }

        /// <summary>
        /// Gets or sets the starting hour and minute for trigger execution.
        /// </summary>
        public TimeSpan? StartHourMinute { get; set; }

        /// <summary>
        /// Gets or sets the timezone of the schedule.
        /// </summary>
        public string TimeZone { get; set; }

        /// <summary>
        /// Gets the next scheduled date and time for the trigger execution, or <see cref="Nullable"/> if not set.
        /// This value is calculated on server and should not be modified on the client.
        /// It is ignored if sent in add or update operations.
        /// </summary>
        public DateTime? NextDate { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiScheduleTrigger"/> class.
        /// </summary>
        public ApiScheduleTrigger()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiScheduleTrigger"/> class from a Schedule model.
        /// </summary>
        /// <param name="schedule">A Schedule model to build an API model from.</param>
        public ApiScheduleTrigger(Schedule schedule)
        {
            Frequency = schedule.Frequency;
            MonthlySchedulingKind = schedule.MonthlySchedulingKind;
            RecurEveryXSeconds = schedule.RecurEveryXSeconds;
            RecurEveryXMinutes = schedule.RecurEveryXMinutes;
            MinutelyRunFrom = schedule.MinutelyRunFrom;
            MinutelyRunTo = schedule.MinutelyRunTo;
            RecurEveryXHours = schedule.RecurEveryXHours;
            HourlyRunFrom = schedule.HourlyRunFrom;
            HourlyRunTo = schedule.HourlyRunTo;
            RecurEveryXDays = schedule.RecurEveryXDays;
            // Day, month and weekday lists are copied into new lists so later edits to the API
            // model do not change the source schedule, and the reverse. A null list stays null
            // rather than becoming empty.
            RunOnlyOnDaysOfWeek = schedule.RunOnlyOnDaysOfWeek != null ? new List<DayOfWeek>(schedule.RunOnlyOnDaysOfWeek) : null;
            RunOnlyInMonthsOfYear = schedule.RunOnlyInMonthsOfYear != null ? new List<MonthOfYear>(schedule.RunOnlyInMonthsOfYear) : null;
            RunOnlyOnDaysOfMonths = schedule.RunOnlyOnDaysOfMonths != null ? new List<int>(schedule.RunOnlyOnDaysOfMonths) : null;
            RunOnlyOnWeekdayOccurrences = schedule.RunOnlyOnWeekdayOccurrences != null ? new List<WeekdayOccurrence>(schedule.RunOnlyOnWeekdayOccurrences) : null;
            RunOnlyOnDaysOfWeekInMonth = schedule.RunOnlyOnDaysOfWeekInMonth != null ? new List<DayOfWeek>(schedule.RunOnlyOnDaysOfWeekInMonth) : null;
            TimeZone = schedule.TimeZone;
            // NextDate is set only here, from the schedule; it has no setter, so a value sent by a
            // client cannot reach ToModel.
            NextDate = schedule.NextDate;

            // Each frequency group keeps only the part of the stored start time it uses.
            // Frequencies not listed leave all three start fields null.
            switch (Frequency)
            {
                case Frequency.OnlyXSecondsEachDay:
                case Frequency.OnlyXMinutesEachDay:
                case Frequency.OnlyXHoursEachDay:
                    if (schedule.StartTime != null)
                    {
                        // An unknown or null time zone name falls back to UTC instead of throwing,
                        // so a bad zone shifts the displayed time but still converts.
                        var timezone = TZConvert.TryGetTimeZoneInfo(
                            TimeZone, out TimeZoneInfo resolvedTimeZone) ? resolvedTimeZone : TimeZoneInfo.Utc;
                        // The stored start time is shown in the schedule's own zone. For example,
                        // 08:00 UTC in a zone at +02:00 becomes 10:00+02:00.
                        StartDateTime = TimeZoneInfo.ConvertTime(schedule.StartTime!.Value, timezone);
                    }

                    break;
                case Frequency.RecurEveryXMinutes:
                case Frequency.RecurEveryXHours:
                    // Only the minute is kept; a missing start time reads as minute 0.
                    StartMinute = schedule.StartTime?.Minute ?? 0;
                    break;
                case Frequency.HourlyMinute:
                case Frequency.DailyHourMinute:
                case Frequency.ExceptHoursMinute:
                    // Only the time of day is kept; a missing start time reads as 00:00.
                    StartHourMinute = schedule.StartTime?.TimeOfDay ?? default;
                    break;
            }
        }

        /// <summary>
        /// Converts the API model to a Schedule model.
        /// </summary>
        /// <returns>A Schedule model.</returns>
        public Schedule ToModel()
        {
            Schedule schedule = new Schedule
            {
                Frequency = Frequency,
                MonthlySchedulingKind = MonthlySchedulingKind,
                RecurEveryXSeconds = RecurEveryXSeconds,
                RecurEveryXMinutes = RecurEveryXMinutes,
                MinutelyRunFrom = MinutelyRunFrom,
                MinutelyRunTo = MinutelyRunTo,
                RecurEveryXHours = RecurEveryXHours,
                HourlyRunFrom = HourlyRunFrom,
                HourlyRunTo = HourlyRunTo,
                RecurEveryXDays = RecurEveryXDays,
                RunOnlyOnDaysOfWeek = RunOnlyOnDaysOfWeek != null ? new List<DayOfWeek>(RunOnlyOnDaysOfWeek) : null,
                RunOnlyInMonthsOfYear = RunOnlyInMonthsOfYear != null ? new List<MonthOfYear>(RunOnlyInMonthsOfYear) : null,
                RunOnlyOnDaysOfMonths = RunOnlyOnDaysOfMonths != null ? new List<int>(RunOnlyOnDaysOfMonths) : null,
                RunOnlyOnWeekdayOccurrences = RunOnlyOnWeekdayOccurrences != null ? new List<WeekdayOccurrence>(RunOnlyOnWeekdayOccurrences) : null,
                RunOnlyOnDaysOfWeekInMonth = RunOnlyOnDaysOfWeekInMonth != null ? new List<DayOfWeek>(RunOnlyOnDaysOfWeekInMonth) : null,
                TimeZone = TimeZone,
            };

            // This is the inverse of the constructor's switch. For frequencies not listed here,
            // StartTime is not set at all.
            switch (Frequency)
            {
                case Frequency.OnlyXSecondsEachDay:
                case Frequency.OnlyXMinutesEachDay:
                case Frequency.OnlyXHoursEachDay:
                {
                    if (StartDateTime.HasValue)
                    {
                        var time = StartDateTime.Value;
                        // Same UTC fallback as the constructor, so a round trip with an unknown
                        // zone name stays consistent.
                        var timezone = TZConvert.TryGetTimeZoneInfo(
                            TimeZone, out TimeZoneInfo resolvedTimeZone) ? resolvedTimeZone : TimeZoneInfo.Utc;
                        // The client's offset is discarded: the wall-clock fields are reread as
                        // local time in the schedule's zone, then stored as UTC. For example,
                        // 10:00 in a +02:00 zone is stored as 08:00+00:00 whatever offset the
                        // client sent. The offset comes from GetUtcOffset on the given
                        // DateTimeOffset.
                        schedule.StartTime = new DateTimeOffset(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, timezone.GetUtcOffset(time)).ToUniversalTime();
                    }
                }
                break;
                case Frequency.RecurEveryXMinutes:
                case Frequency.RecurEveryXHours:
                    // The date 0001-01-01 with a zero offset holds only the minute; hour and date
                    // carry no meaning for these frequencies.
                    schedule.StartTime = new DateTimeOffset(1, 1, 1, 0, StartMinute ?? 0, 0, 0, TimeSpan.Zero);
                    break;
                case Frequency.HourlyMinute:
                case Frequency.DailyHourMinute:
                case Frequency.ExceptHoursMinute:
                    // Seconds and milliseconds of StartHourMinute are dropped; only hours and
                    // minutes survive the round trip.
                    schedule.StartTime = new DateTimeOffset(1, 1, 1, StartHourMinute?.Hours ?? 0, StartHourMinute?.Minutes ?? 0, 0, 0, TimeSpan.Zero);
                    break;
            }

            return schedule;
        }
    }
}
