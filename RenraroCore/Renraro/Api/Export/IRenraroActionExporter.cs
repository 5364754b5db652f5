namespace Renraro.Api.Export
{
    /// <summary>The exporter of export type Action.</summary>
    public interface IRenraroActionExporter : IRenraroExporter
    {
    }
}
