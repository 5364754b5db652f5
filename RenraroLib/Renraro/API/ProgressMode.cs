namespace Renraro.API
{
    /// <summary>How progress is shown: none, a running bar without an end, or a bar to a maximum.</summary>
    public enum ProgressMode { None, Marquee, Continuous }
}
