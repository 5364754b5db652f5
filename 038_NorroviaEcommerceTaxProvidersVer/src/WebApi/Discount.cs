// A type of the Vertex O-Series 7.0 proxy.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class Discount : object, System.ComponentModel.INotifyPropertyChanged {
        private decimal itemField;
        
        [System.Xml.Serialization.XmlElementAttribute("DiscountAmount", Order=0)]
        public decimal Item {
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
