namespace Renraro.API
{
    /// <summary>Whether and how the user may cancel the work.</summary>
    public enum CancelKind { None, BreakIteration, CancelAllowed }
}
