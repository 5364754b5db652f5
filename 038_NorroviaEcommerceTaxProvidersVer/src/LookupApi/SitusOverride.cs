// The WebApi type under the tax-area lookup's namespace; the lookup never sends or reads it.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    public partial class SitusOverride : Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.SitusOverride {
    }
}
