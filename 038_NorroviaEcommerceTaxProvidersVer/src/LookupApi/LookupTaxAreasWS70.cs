// The service contract, messages and client of the Vertex O-Series 7.0 tax-area lookup
// web service. The endpoint comes from the configuration under the name Vertex.LookupTaxAreasWS70.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:vertexinc:oseries:lookuptaxareas:70:WS", ConfigurationName="Vertex.LookupTaxAreasWS70")]
    public interface LookupTaxAreasWS70 {
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        lookupTaxAreasResponse LookupTaxAreas70(lookupTaxAreasRequest request);
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class lookupTaxAreasRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", Order=0)]
        public VertexEnvelope VertexEnvelope;
        
        public lookupTaxAreasRequest() {
        }
        
        public lookupTaxAreasRequest(VertexEnvelope VertexEnvelope) {
            this.VertexEnvelope = VertexEnvelope;
        }
    }
    
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class lookupTaxAreasResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", Order=0)]
        public VertexEnvelope VertexEnvelope;
        
        public lookupTaxAreasResponse() {
        }
        
        public lookupTaxAreasResponse(VertexEnvelope VertexEnvelope) {
            this.VertexEnvelope = VertexEnvelope;
        }
    }
    
    public partial class LookupTaxAreasWS70Client : System.ServiceModel.ClientBase<LookupTaxAreasWS70>, LookupTaxAreasWS70 {
        
        public LookupTaxAreasWS70Client() {
        }
        
        public LookupTaxAreasWS70Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        lookupTaxAreasResponse LookupTaxAreasWS70.LookupTaxAreas70(lookupTaxAreasRequest request) {
            return base.Channel.LookupTaxAreas70(request);
        }
        
        public void LookupTaxAreas70(ref VertexEnvelope VertexEnvelope) {
            lookupTaxAreasRequest inValue = new lookupTaxAreasRequest();
            inValue.VertexEnvelope = VertexEnvelope;
            lookupTaxAreasResponse retVal = ((LookupTaxAreasWS70)(this)).LookupTaxAreas70(inValue);
            VertexEnvelope = retVal.VertexEnvelope;
        }
    }
}
