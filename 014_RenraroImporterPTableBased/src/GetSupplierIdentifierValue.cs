/*
 * Declares a delegate that returns a string value for an integer supplier identifier item id.
 */
namespace Renraro.ImporterPTableBased
{
    public delegate string GetSupplierIdentifierValue( int supplierIdentifierItemId );
}
