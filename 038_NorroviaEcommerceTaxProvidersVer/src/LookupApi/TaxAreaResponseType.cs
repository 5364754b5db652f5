// A type of the Vertex O-Series 7.0 proxy.
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class TaxAreaResponseType : object, System.ComponentModel.INotifyPropertyChanged {
        private TaxAreaResultType[] taxAreaResultField;
        
        [System.Xml.Serialization.XmlElementAttribute("TaxAreaResult", Order=0)]
        public TaxAreaResultType[] TaxAreaResult {
            get {
                return this.taxAreaResultField;
            }
            set {
                this.taxAreaResultField = value;
                this.RaisePropertyChanged("TaxAreaResult");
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
