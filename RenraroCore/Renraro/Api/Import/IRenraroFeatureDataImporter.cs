namespace Renraro.Api.Import
{
    /// <summary>The importer of import type FeatureData.</summary>
    public interface IRenraroFeatureDataImporter : IRenraroImporter
    {
    }
}
