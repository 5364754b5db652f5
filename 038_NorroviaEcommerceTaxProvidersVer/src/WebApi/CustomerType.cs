// A type of the Vertex O-Series 7.0 proxy.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class CustomerType : object, System.ComponentModel.INotifyPropertyChanged {
        private CustomerCodeType customerCodeField;
        
        private LocationType destinationField;
        
        private ExemptionCertificate exemptionCertificateField;
        
        private string exemptionReasonCodeField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CustomerCodeType CustomerCode {
            get {
                return this.customerCodeField;
            }
            set {
                this.customerCodeField = value;
                this.RaisePropertyChanged("CustomerCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public LocationType Destination {
            get {
                return this.destinationField;
            }
            set {
                this.destinationField = value;
                this.RaisePropertyChanged("Destination");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ExemptionCertificate ExemptionCertificate {
            get {
                return this.exemptionCertificateField;
            }
            set {
                this.exemptionCertificateField = value;
                this.RaisePropertyChanged("ExemptionCertificate");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string exemptionReasonCode {
            get {
                return this.exemptionReasonCodeField;
            }
            set {
                this.exemptionReasonCodeField = value;
                this.RaisePropertyChanged("exemptionReasonCode");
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
