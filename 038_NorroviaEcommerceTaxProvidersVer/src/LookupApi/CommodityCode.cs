// Written for the build: the LookupApi copy of the proxy lacks this type; the WebApi copy stands in for it
// (the tax-area lookup never sends or reads it).
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    public partial class CommodityCode : Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.CommodityCode {
    }
}
