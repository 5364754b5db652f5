namespace Renraro.Api.Import
{
    /// <summary>The importer of import type FeatureConfiguration.</summary>
    public interface IRenraroFeatureConfigurationImporter : IRenraroImporter
    {
    }
}
