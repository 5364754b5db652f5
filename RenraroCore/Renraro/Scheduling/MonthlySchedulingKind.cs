namespace Renraro.Scheduling
{
    public enum MonthlySchedulingKind
    {
        None = 0,
        DaysOfMonth,
        WeekdayOccurrences,
    }
}
