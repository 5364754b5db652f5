namespace Renraro.Scheduling
{
    /// <summary>
    /// When a task runs by itself: a schedule, which can be switched off.
    /// </summary>
    public class TaskTrigger
    {
        public bool Enabled { get; set; } = true;
        public Schedule Schedule { get; set; }

        public static TaskTrigger CreateOnAScheduleTrigger(bool enabled, Schedule schedule)
        {
            return new TaskTrigger { Enabled = enabled, Schedule = schedule };
        }
    }
}
