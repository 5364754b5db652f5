namespace Renraro.Api.Export
{
    /// <summary>The exporter of export type FeatureConfiguration.</summary>
    public interface IRenraroFeatureConfigurationExporter : IRenraroExporter
    {
    }
}
