namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class CurrencyType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string isoCurrencyNameField;
        
        private string isoCurrencyCodeAlphaField;
        
        private string isoCurrencyCodeNumField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string isoCurrencyName {
            get {
                return this.isoCurrencyNameField;
            }
            set {
                this.isoCurrencyNameField = value;
                this.RaisePropertyChanged("isoCurrencyName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string isoCurrencyCodeAlpha {
            get {
                return this.isoCurrencyCodeAlphaField;
            }
            set {
                this.isoCurrencyCodeAlphaField = value;
                this.RaisePropertyChanged("isoCurrencyCodeAlpha");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string isoCurrencyCodeNum {
            get {
                return this.isoCurrencyCodeNumField;
            }
            set {
                this.isoCurrencyCodeNumField = value;
                this.RaisePropertyChanged("isoCurrencyCodeNum");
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
