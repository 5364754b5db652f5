namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// DoConvertIdToName is 0, so converting is the default value.
    /// </summary>
    public enum FeatureIdConversion
    {
        DoConvertIdToName,
        DoNotConvertIdToName,
        // The name the common importer code uses.
        FeatureIdMustBeNone = DoConvertIdToName
    }
}
