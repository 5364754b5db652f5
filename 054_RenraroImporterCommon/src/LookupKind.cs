/*
 * Selects whether a lookup goes by value or by id.
 */
namespace Renraro.ImporterCommon
{
    public enum LookupKind
    {
        ByValue, ById
    }
}
