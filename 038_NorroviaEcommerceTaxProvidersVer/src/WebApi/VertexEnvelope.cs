// The envelope of the Vertex O-Series 7.0 calculate-tax service: the login and the request
// or response it carries (the kinds the tax provider sends and reads).
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", IsNullable=false)]
    public partial class VertexEnvelope : object, System.ComponentModel.INotifyPropertyChanged {
        
        private LoginType loginField;
        
        private object itemField;
        
        private VertexEnvelopeApplicationData applicationDataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public LoginType Login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
                this.RaisePropertyChanged("Login");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("InvoiceRequest", typeof(InvoiceRequestType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("InvoiceResponse", typeof(InvoiceResponseType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("QuotationRequest", typeof(QuotationRequestType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("QuotationResponse", typeof(QuotationResponseType), Order=1)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public VertexEnvelopeApplicationData ApplicationData {
            get {
                return this.applicationDataField;
            }
            set {
                this.applicationDataField = value;
                this.RaisePropertyChanged("ApplicationData");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
