// The service contract of the Vertex O-Series 7.0 calculate-tax web service
// (CalculateTaxWS70Client implements it). The endpoint comes from the configuration under the name
// Vertex.CalculateTaxWS70.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:vertexinc:oseries:calculatetax:70:WS", ConfigurationName="Vertex.CalculateTaxWS70")]
    public interface CalculateTaxWS70 {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxResponse calculateTax70(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxResponse> calculateTax70Async(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest request);
    }
}
