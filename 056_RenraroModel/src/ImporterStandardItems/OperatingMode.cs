namespace Renraro.Model.ImporterStandardItems
{
    /// <summary>
    /// Normal is 0 and is the default value.
    /// </summary>
    public enum OperatingMode
    {
        Normal,
        QuickValidate,
        FullValidate,
        ValidateOnly
    }
}
