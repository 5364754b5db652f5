// Stand-in for the Norrovia host API: outcome of a health check.
namespace Norrovia.Diagnostics.Health
{
    public enum CheckState
    {
        None,
        Ok,
        Success,
        Warning,
        Error,
        OK = Ok,
        Fail = Error
    }
}
