namespace Renraro.Api.Export
{
    /// <summary>The exporter of export type RelatedSortOrder.</summary>
    public interface IRenraroRelatedSortOrderExporter : IRenraroExporter
    {
    }
}
