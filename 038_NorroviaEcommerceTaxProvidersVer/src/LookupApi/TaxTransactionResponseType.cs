namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistributeTaxResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PurchaseOrderResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistributeTaxProcurementResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BuyerInputTaxResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ERSResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AssetMovementResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceVerificationResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QuotationResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InventoryRemovalResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccrualResponseType))]
    public class TaxTransactionResponseType : System.ComponentModel.INotifyPropertyChanged {

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
