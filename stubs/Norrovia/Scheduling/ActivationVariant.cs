// Stand-in for the Norrovia host API: when a scheduled task is activated.

namespace Norrovia.Scheduling
{
    public enum ActivationVariant
    {
        None = 0,
        Daily = 1,
        OnSystemStartup = 2
    }
}
