/*
 * Compare all mapping fields, all but ids and dates, or all but the modified date.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ImportMappingSetCompareKind
    {
        All,
        AllButIdAndDates,
        AllButModifiedDate
    }
}
