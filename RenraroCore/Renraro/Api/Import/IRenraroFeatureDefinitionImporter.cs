namespace Renraro.Api.Import
{
    /// <summary>The importer of import type FeatureDefinition.</summary>
    public interface IRenraroFeatureDefinitionImporter : IRenraroImporter
    {
    }
}
