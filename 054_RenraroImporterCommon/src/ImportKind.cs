/*
 * Distinguishes a standard import from a supplier-items import.
 */
namespace Renraro.ImporterCommon
{
    public enum ImportKind
    {
        Standard,
        SupplierItems
    }
}
