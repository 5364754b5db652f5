// An enumeration of the Vertex O-Series 7.0 proxy, valued after the Vertex 7.0 schema.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public enum TaxResultCodeType {
        TAXABLE,
        NONTAXABLE,
        EXEMPT
    }
}
