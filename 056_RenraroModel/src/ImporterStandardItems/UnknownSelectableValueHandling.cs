/*
 * Create, ignore or fail on unknown selectable values; two aliases follow.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum UnknownSelectableValueHandling
    {
        Create,
        Ignore,
        Fail,
        CreateSelectableValues = Create,
        IgnoreValue = Ignore
    }
}
