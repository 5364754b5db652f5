// A type of the Vertex O-Series 7.0 proxy.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class TaxAreaResultType : object, System.ComponentModel.INotifyPropertyChanged {
        private PostalAddressType[] postalAddressField;
        
        private TaxAreaResultTypeAddressCleansingResultMessage[] addressCleansingResultMessageField;
        
        private string taxAreaIdField;
        
        [System.Xml.Serialization.XmlElementAttribute("PostalAddress", Order=0)]
        public PostalAddressType[] PostalAddress {
            get {
                return this.postalAddressField;
            }
            set {
                this.postalAddressField = value;
                this.RaisePropertyChanged("PostalAddress");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AddressCleansingResultMessage", Order=1)]
        public TaxAreaResultTypeAddressCleansingResultMessage[] AddressCleansingResultMessage {
            get {
                return this.addressCleansingResultMessageField;
            }
            set {
                this.addressCleansingResultMessageField = value;
                this.RaisePropertyChanged("AddressCleansingResultMessage");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string taxAreaId {
            get {
                return this.taxAreaIdField;
            }
            set {
                this.taxAreaIdField = value;
                this.RaisePropertyChanged("taxAreaId");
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
