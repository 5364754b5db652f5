/*
 * Three support job kinds with values 0 to 2; CleanupBinaries is the default.
 */
namespace Renraro.Actions
{
    public enum SupportJob
    {
        CleanupBinaries = 0,
        RebuildRelatedSortOrder = 1,
        UpdateMissingImageMetadata = 2
    }
}
