/*
 * Standard import or supplier import; Standard is an alias of StandardImport.
 */
namespace Renraro.ImporterCommon
{
    public enum ImporterKind
    {
        StandardImport, SupplierImport, Standard = StandardImport
    }
}
