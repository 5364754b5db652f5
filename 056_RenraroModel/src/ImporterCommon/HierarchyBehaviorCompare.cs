/*
 * Enforce (0), Ignore (1) and IgnoreByIdKeepName are the only distinct values; the other names are
 * aliases.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum HierarchyBehaviorCompare
    {
        Enforce,
        Ignore,
        UseComparer = Enforce,
        Compare = Enforce,
        HierarchyIncludedInCompareValue = Enforce,
        OnlyImportValue = Ignore,
        /// <summary>
        /// Counts on from OnlyImportValue (1), so its value is 2.
        /// </summary>
        IgnoreByIdKeepName
    }
}
