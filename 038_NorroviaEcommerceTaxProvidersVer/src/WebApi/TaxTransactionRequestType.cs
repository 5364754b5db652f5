namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ERSRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InventoryRemovalRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BuyerInputTaxRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceVerificationRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistributeTaxProcurementRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AssetMovementRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DistributeTaxRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QuotationRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccrualRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PurchaseOrderRequestType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InvoiceRequest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(QuotationRequest))]
    public class TaxTransactionRequestType : object, System.ComponentModel.INotifyPropertyChanged {
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
