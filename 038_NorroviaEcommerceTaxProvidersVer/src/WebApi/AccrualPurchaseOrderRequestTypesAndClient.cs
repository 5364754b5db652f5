namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class AccrualRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private BuyerType buyerField;
        
        private VendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private decimal chargedTaxField;
        
        private bool chargedTaxFieldSpecified;
        
        private LineItemATIType[] lineItemField;
        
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
        
        private ProcurementTransactionType transactionTypeField;
        
        private SimplificationCodeType simplificationCodeField;
        
        private bool simplificationCodeFieldSpecified;
        
        private System.DateTime recoverableDateField;
        
        private bool recoverableDateFieldSpecified;
        
        private bool postToJournalField;
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
        public AccrualRequestType() {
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
        public BuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public VendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=5)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=6)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public decimal ChargedTax {
            get {
                return this.chargedTaxField;
            }
            set {
                this.chargedTaxField = value;
                this.RaisePropertyChanged("ChargedTax");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChargedTaxSpecified {
            get {
                return this.chargedTaxFieldSpecified;
            }
            set {
                this.chargedTaxFieldSpecified = value;
                this.RaisePropertyChanged("ChargedTaxSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=9)]
        public LineItemATIType[] LineItem {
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
        public ProcurementTransactionType transactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
                this.RaisePropertyChanged("transactionType");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SimplificationCodeType simplificationCode {
            get {
                return this.simplificationCodeField;
            }
            set {
                this.simplificationCodeField = value;
                this.RaisePropertyChanged("simplificationCode");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool simplificationCodeSpecified {
            get {
                return this.simplificationCodeFieldSpecified;
            }
            set {
                this.simplificationCodeFieldSpecified = value;
                this.RaisePropertyChanged("simplificationCodeSpecified");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class PurchaseOrderRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private BuyerType buyerField;
        
        private VendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private LineItemPOTIType[] lineItemField;
        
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
        
        private ProcurementTransactionType transactionTypeField;
        
        private SimplificationCodeType simplificationCodeField;
        
        private bool simplificationCodeFieldSpecified;
        
        private System.DateTime recoverableDateField;
        
        private bool recoverableDateFieldSpecified;
        
        private bool calculateVendorTaxIndicatorField;
        
        private bool calculateVendorTaxIndicatorFieldSpecified;
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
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
        public BuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public VendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=5)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=6)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=8)]
        public LineItemPOTIType[] LineItem {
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
        public ProcurementTransactionType transactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
                this.RaisePropertyChanged("transactionType");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SimplificationCodeType simplificationCode {
            get {
                return this.simplificationCodeField;
            }
            set {
                this.simplificationCodeField = value;
                this.RaisePropertyChanged("simplificationCode");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool simplificationCodeSpecified {
            get {
                return this.simplificationCodeFieldSpecified;
            }
            set {
                this.simplificationCodeFieldSpecified = value;
                this.RaisePropertyChanged("simplificationCodeSpecified");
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
        public bool calculateVendorTaxIndicator {
            get {
                return this.calculateVendorTaxIndicatorField;
            }
            set {
                this.calculateVendorTaxIndicatorField = value;
                this.RaisePropertyChanged("calculateVendorTaxIndicator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool calculateVendorTaxIndicatorSpecified {
            get {
                return this.calculateVendorTaxIndicatorFieldSpecified;
            }
            set {
                this.calculateVendorTaxIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("calculateVendorTaxIndicatorSpecified");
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
    public partial class VertexEnvelopeApplicationData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string senderField;
        
        private VertexEnvelopeApplicationDataMessageLogging messageLoggingField;
        
        private LogEntryType[] logEntryField;
        
        private decimal responseTimeMSField;
        
        private bool responseTimeMSFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Sender {
            get {
                return this.senderField;
            }
            set {
                this.senderField = value;
                this.RaisePropertyChanged("Sender");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public VertexEnvelopeApplicationDataMessageLogging MessageLogging {
            get {
                return this.messageLoggingField;
            }
            set {
                this.messageLoggingField = value;
                this.RaisePropertyChanged("MessageLogging");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LogEntry", Order=2)]
        public LogEntryType[] LogEntry {
            get {
                return this.logEntryField;
            }
            set {
                this.logEntryField = value;
                this.RaisePropertyChanged("LogEntry");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal ResponseTimeMS {
            get {
                return this.responseTimeMSField;
            }
            set {
                this.responseTimeMSField = value;
                this.RaisePropertyChanged("ResponseTimeMS");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResponseTimeMSSpecified {
            get {
                return this.responseTimeMSFieldSpecified;
            }
            set {
                this.responseTimeMSFieldSpecified = value;
                this.RaisePropertyChanged("ResponseTimeMSSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class VertexEnvelopeApplicationDataMessageLogging : object, System.ComponentModel.INotifyPropertyChanged {
        
        private VertexEnvelopeApplicationDataMessageLoggingOverrideLoggingThreshold[] overrideLoggingThresholdField;
        
        private bool returnLogEntriesField;
        
        private bool returnLogEntriesFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("OverrideLoggingThreshold", Order=0)]
        public VertexEnvelopeApplicationDataMessageLoggingOverrideLoggingThreshold[] OverrideLoggingThreshold {
            get {
                return this.overrideLoggingThresholdField;
            }
            set {
                this.overrideLoggingThresholdField = value;
                this.RaisePropertyChanged("OverrideLoggingThreshold");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnLogEntries {
            get {
                return this.returnLogEntriesField;
            }
            set {
                this.returnLogEntriesField = value;
                this.RaisePropertyChanged("returnLogEntries");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnLogEntriesSpecified {
            get {
                return this.returnLogEntriesFieldSpecified;
            }
            set {
                this.returnLogEntriesFieldSpecified = value;
                this.RaisePropertyChanged("returnLogEntriesSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class VertexEnvelopeApplicationDataMessageLoggingOverrideLoggingThreshold : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string thresholdScopeField;
        
        private LogLevelType valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string thresholdScope {
            get {
                return this.thresholdScopeField;
            }
            set {
                this.thresholdScopeField = value;
                this.RaisePropertyChanged("thresholdScope");
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public LogLevelType Value {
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class calculateTaxRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", Order=0)]
        public Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.VertexEnvelope VertexEnvelope;
        
        public calculateTaxRequest() {
        }
        
        public calculateTaxRequest(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.VertexEnvelope VertexEnvelope) {
            this.VertexEnvelope = VertexEnvelope;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class calculateTaxResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:vertexinc:o-series:tps:7:0", Order=0)]
        public Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.VertexEnvelope VertexEnvelope;
        
        public calculateTaxResponse() {
        }
        
        public calculateTaxResponse(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.VertexEnvelope VertexEnvelope) {
            this.VertexEnvelope = VertexEnvelope;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CalculateTaxWS70Client : System.ServiceModel.ClientBase<Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.CalculateTaxWS70>, Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.CalculateTaxWS70 {
        
        public CalculateTaxWS70Client() {
        }
        
        public CalculateTaxWS70Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CalculateTaxWS70Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CalculateTaxWS70Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CalculateTaxWS70Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxResponse Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.CalculateTaxWS70.calculateTax70(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest request) {
            return base.Channel.calculateTax70(request);
        }
        
        public void calculateTax70(ref Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.VertexEnvelope VertexEnvelope) {
            Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest inValue = new Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest();
            inValue.VertexEnvelope = VertexEnvelope;
            Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxResponse retVal = ((Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.CalculateTaxWS70)(this)).calculateTax70(inValue);
            VertexEnvelope = retVal.VertexEnvelope;
        }
        
        public System.Threading.Tasks.Task<Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxResponse> calculateTax70Async(Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi.calculateTaxRequest request) {
            return base.Channel.calculateTax70Async(request);
        }
    }
}
