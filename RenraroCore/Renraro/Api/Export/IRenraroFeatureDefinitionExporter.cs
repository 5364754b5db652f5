namespace Renraro.Api.Export
{
    /// <summary>The exporter of export type FeatureDefinition.</summary>
    public interface IRenraroFeatureDefinitionExporter : IRenraroExporter
    {
    }
}
