using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Thrown by a task action that completed but has warnings to report.
    /// </summary>
    public class TaskCompletedWithWarnings : Exception
    {
        public TaskCompletedWithWarnings(string message) : base(message)
        {
        }
    }
}
