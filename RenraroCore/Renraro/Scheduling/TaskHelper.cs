using System;

namespace Renraro.Scheduling
{
    public static class TaskHelper
    {
        public static DateTime GetUtcNow()
        {
            return DateTime.UtcNow;
        }

        public static int GetCurrentUtcHourOfDay()
        {
            return GetUtcNow().Hour;
        }
    }
}
