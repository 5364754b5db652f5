namespace Renraro.Scheduling
{
    public enum MonthOfYear
    {
        January = 1, February, March, April, May, June, July, August, September, October, November, December
    }
}
