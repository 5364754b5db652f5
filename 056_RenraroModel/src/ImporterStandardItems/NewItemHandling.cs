/*
 * Create, ignore or fail on new items; Create and IgnoreValue are aliases.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum NewItemHandling
    {
        CreateItem,
        IgnoreItem,
        Fail,
        Create = CreateItem,
        IgnoreValue = IgnoreItem
    }
}
