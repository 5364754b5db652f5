using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TransactionExistsResponseType : TaxSynchronizationResponseType {
        private string transactionIdField;
        
        private bool transactionExistsIndicatorField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                this.transactionIdField = value;
                this.RaisePropertyChanged("transactionId");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool transactionExistsIndicator {
            get {
                return this.transactionExistsIndicatorField;
            }
            set {
                this.transactionExistsIndicatorField = value;
                this.RaisePropertyChanged("transactionExistsIndicator");
            }
        }
    }
}
