/*
 * Which existing selectable values to read: an automatic choice, only those for imported values,
 * or all items. The last two members alias the two forced options.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ReadExistingSelectableValuesHandling
    {
        Automatic,
        ForceReadOnlyImportedValues,
        ForceReadAllItems,
        ReadOnlySelectablesForBaseValuesInImportFile = ForceReadOnlyImportedValues,
        ReadAllExistingSelectableValues = ForceReadAllItems
    }
}
