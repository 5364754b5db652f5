namespace Renraro.API
{
    /// <summary>Whether the elapsed time is shown.</summary>
    public enum TimerKind { None, ShowTimer }
}
