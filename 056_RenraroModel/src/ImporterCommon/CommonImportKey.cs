namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Base of the keys importers match rows by.
    /// </summary>
    public abstract class CommonImportKey
    {
    }
}
