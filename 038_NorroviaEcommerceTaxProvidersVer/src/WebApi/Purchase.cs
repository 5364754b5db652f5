// The purchase-class type, as the tax-area lookup's proxy declares it.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class Purchase : object, System.ComponentModel.INotifyPropertyChanged {
        private string purchaseClassField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string purchaseClass {
            get {
                return this.purchaseClassField;
            }
            set {
                this.purchaseClassField = value;
                this.RaisePropertyChanged("purchaseClass");
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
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
