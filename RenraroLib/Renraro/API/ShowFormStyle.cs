namespace Renraro.API
{
    /// <summary>How a progress window is shown.</summary>
    public enum ShowFormStyle { Default, Maximized, Normal, Hidden }
}
