/*
 * Load every selectable item, or only those needed for base values.
 */
namespace Renraro.ImporterCommon
{
    public enum SelectableItemsLoadKind
    {
        LoadAllItems, LoadOnlyItemsForBaseValues
    }
}
