#pragma warning disable 1591
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class AssetMovementRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private OwnerType ownerField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private AssetMovementRequestTypeLineItem[] lineItemField;
        
        private string documentNumberField;
        
        private string documentTypeField;
        
        private string billingTypeField;
        
        private string orderTypeField;
        
        private System.DateTime postingDateField;
        
        private bool postingDateFieldSpecified;
        
        private string locationCodeField;
        
        private bool returnAssistedParametersIndicatorField;
        
        private bool returnAssistedParametersIndicatorFieldSpecified;
        
        private bool returnGeneratedLineItemsIndicatorField;
        
        private bool returnGeneratedLineItemsIndicatorFieldSpecified;
        
        private DeliveryTermCodeType deliveryTermField;
        
        private bool deliveryTermFieldSpecified;
        
        private System.DateTime documentDateField;
        
        private string transactionIdField;
        
        private bool postToJournalField;
        
        private MovementMethodCodeType movementMethodField;
        
        private bool movementMethodFieldSpecified;
        
        private System.DateTime recoverableDateField;
        
        private bool recoverableDateFieldSpecified;
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
        public AssetMovementRequestType() {
            this.postToJournalField = true;
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CurrencyType Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public CurrencyType OriginalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
                this.RaisePropertyChanged("OriginalCurrency");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public OwnerType Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
                this.RaisePropertyChanged("Owner");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=4)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=5)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=7)]
        public AssetMovementRequestTypeLineItem[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
                this.RaisePropertyChanged("documentNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
                this.RaisePropertyChanged("documentType");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string billingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
                this.RaisePropertyChanged("billingType");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string orderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
                this.RaisePropertyChanged("orderType");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime postingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
                this.RaisePropertyChanged("postingDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool postingDateSpecified {
            get {
                return this.postingDateFieldSpecified;
            }
            set {
                this.postingDateFieldSpecified = value;
                this.RaisePropertyChanged("postingDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string locationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
                this.RaisePropertyChanged("locationCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnAssistedParametersIndicator {
            get {
                return this.returnAssistedParametersIndicatorField;
            }
            set {
                this.returnAssistedParametersIndicatorField = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnAssistedParametersIndicatorSpecified {
            get {
                return this.returnAssistedParametersIndicatorFieldSpecified;
            }
            set {
                this.returnAssistedParametersIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicatorSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnGeneratedLineItemsIndicator {
            get {
                return this.returnGeneratedLineItemsIndicatorField;
            }
            set {
                this.returnGeneratedLineItemsIndicatorField = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnGeneratedLineItemsIndicatorSpecified {
            get {
                return this.returnGeneratedLineItemsIndicatorFieldSpecified;
            }
            set {
                this.returnGeneratedLineItemsIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicatorSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DeliveryTermCodeType deliveryTerm {
            get {
                return this.deliveryTermField;
            }
            set {
                this.deliveryTermField = value;
                this.RaisePropertyChanged("deliveryTerm");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deliveryTermSpecified {
            get {
                return this.deliveryTermFieldSpecified;
            }
            set {
                this.deliveryTermFieldSpecified = value;
                this.RaisePropertyChanged("deliveryTermSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime documentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
                this.RaisePropertyChanged("documentDate");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool postToJournal {
            get {
                return this.postToJournalField;
            }
            set {
                this.postToJournalField = value;
                this.RaisePropertyChanged("postToJournal");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public MovementMethodCodeType movementMethod {
            get {
                return this.movementMethodField;
            }
            set {
                this.movementMethodField = value;
                this.RaisePropertyChanged("movementMethod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool movementMethodSpecified {
            get {
                return this.movementMethodFieldSpecified;
            }
            set {
                this.movementMethodFieldSpecified = value;
                this.RaisePropertyChanged("movementMethodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime recoverableDate {
            get {
                return this.recoverableDateField;
            }
            set {
                this.recoverableDateField = value;
                this.RaisePropertyChanged("recoverableDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recoverableDateSpecified {
            get {
                return this.recoverableDateFieldSpecified;
            }
            set {
                this.recoverableDateFieldSpecified = value;
                this.RaisePropertyChanged("recoverableDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool roundAtLineLevel {
            get {
                return this.roundAtLineLevelField;
            }
            set {
                this.roundAtLineLevelField = value;
                this.RaisePropertyChanged("roundAtLineLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool roundAtLineLevelSpecified {
            get {
                return this.roundAtLineLevelFieldSpecified;
            }
            set {
                this.roundAtLineLevelFieldSpecified = value;
                this.RaisePropertyChanged("roundAtLineLevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
                this.RaisePropertyChanged("paymentDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentSequenceId {
            get {
                return this.documentSequenceIdField;
            }
            set {
                this.documentSequenceIdField = value;
                this.RaisePropertyChanged("documentSequenceId");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class AssetMovementRequestTypeLineItem : LineItemAMIType {
    }
}
#pragma warning restore 1591
