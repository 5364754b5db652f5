namespace Renraro.Scheduling
{
    /// <summary>
    /// How a schedule recurs (see <see cref="Schedule.GetNextDates"/>).
    /// </summary>
    public enum Frequency
    {
        NONE = 0,
        OnlyXSecondsEachDay,
        OnlyXMinutesEachDay,
        OnlyXHoursEachDay,
        RecurEveryXMinutes,
        RecurEveryXHours,
        HourlyMinute,
        DailyHourMinute,
        ExceptHoursMinute,
    }
}
