// The envelope of the Vertex O-Series 7.0 tax-area lookup service: the login and the
// tax-area request or response it carries.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", IsNullable=false)]
    public partial class VertexEnvelope : object, System.ComponentModel.INotifyPropertyChanged {
        
        private LoginType loginField;
        
        private object itemField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("TaxAreaRequest", typeof(TaxAreaRequestType), Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("TaxAreaResponse", typeof(TaxAreaResponseType), Order=1)]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
                this.RaisePropertyChanged("Item");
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
