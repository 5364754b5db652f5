/*
 * Chooses between ByValue (0) and ByItemId (1).
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum ByValueOrItemId
    {
        ByValue,
        ByItemId,
    }
}
