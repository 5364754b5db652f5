namespace Renraro.Api.Export
{
    /// <summary>What an export writes.</summary>
    public enum ExportType
    {
        ExportActions,
        Action = ExportActions,
        FeatureDefinition,
        FeatureConfiguration,
        RelatedSortOrder
    }
}
