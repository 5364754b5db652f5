// Stand-in for the Norrovia host API: base of scheduled-task add-ins. The scheduler sets the
// parameters and ScheduledTaskName, then calls Run().

namespace Norrovia.Scheduling
{
    public abstract class BaseScheduledTaskAddIn
    {
        public string ScheduledTaskName { get; set; }

        public abstract bool Run();
    }
}
