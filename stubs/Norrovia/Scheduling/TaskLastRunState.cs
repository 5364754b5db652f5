// Stand-in for the Norrovia host API: how the last run of a scheduled task ended.

namespace Norrovia.Scheduling
{
    public enum TaskLastRunState
    {
        None = 0,
        Success = 1,
        Error = 2
    }
}
