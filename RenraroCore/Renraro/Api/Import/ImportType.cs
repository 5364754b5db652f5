namespace Renraro.Api.Import
{
    /// <summary>What an import reads.</summary>
    public enum ImportType
    {
        Legacy,
        FeatureData,
        FeatureDefinition,
        FeatureConfiguration,
        Action,
        RelatedSortOrder
    }
}
