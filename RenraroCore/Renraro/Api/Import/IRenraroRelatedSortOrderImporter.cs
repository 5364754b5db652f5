namespace Renraro.Api.Import
{
    /// <summary>The importer of import type RelatedSortOrder.</summary>
    public interface IRenraroRelatedSortOrderImporter : IRenraroImporter
    {
    }
}
