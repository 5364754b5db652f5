// Written for the build: a type of the Vertex O-Series 7.0 proxy that svcutil's output here lacks, with the
// members its callers use (an XML enumeration needs at least one member;
// the values follow the Vertex 7.0 schema as far as known here).
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public enum PointOfTitleTransferCodeType {
        ORIGIN,
        DESTINATION
    }
}
