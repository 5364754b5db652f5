/*
 * Three choices for ambiguous selectable values; the later names are aliases of Create, Ignore and
 * Fail.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum AmbiguousSelectableValueHandling
    {
        Create,
        Ignore,
        Fail,
        AssignRandomButConsistentItemId = Create,
        AssignNullItemId = Ignore,
        FailImport = Fail
    }
}
