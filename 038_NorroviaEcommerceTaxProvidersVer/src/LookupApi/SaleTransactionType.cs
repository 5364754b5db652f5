// A type of the Vertex O-Series 7.0 proxy.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public enum SaleTransactionType {
        SALE
    }
}
