#pragma warning disable 1591

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class AssetMovementRequestTypeLineItem : LineItemAMIType {
        
        public AssetMovementRequestTypeLineItem() {
        }

    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class InvoiceVerificationRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private InvoiceVerificationBuyerType buyerField;
        
        private VendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private decimal chargedTaxField;
        
        private bool chargedTaxFieldSpecified;
        
        private LineItemIVSIType[] lineItemField;
        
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
        
        public InvoiceVerificationRequestType() {
            this.postToJournalField = true;
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public InvoiceVerificationBuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=9)]
        public LineItemIVSIType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        public ProcurementTransactionType transactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
                this.RaisePropertyChanged("transactionType");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class QuotationRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private SellerType sellerField;
        
        private CustomerType customerField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private Discount discountField;
        
        private LineItemQSIType[] lineItemField;
        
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
        
        private SaleTransactionType transactionTypeField;
        
        private SimplificationCodeType simplificationCodeField;
        
        private bool simplificationCodeFieldSpecified;
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SellerType Seller {
            get {
                return this.sellerField;
            }
            set {
                this.sellerField = value;
                this.RaisePropertyChanged("Seller");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public CustomerType Customer {
            get {
                return this.customerField;
            }
            set {
                this.customerField = value;
                this.RaisePropertyChanged("Customer");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public Discount Discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
                this.RaisePropertyChanged("Discount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=9)]
        public LineItemQSIType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        public SaleTransactionType transactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
                this.RaisePropertyChanged("transactionType");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public partial class InventoryRemovalRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private OwnerType ownerField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private LineItemIRMIType[] lineItemField;
        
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
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
        public InventoryRemovalRequestType() {
            this.postToJournalField = true;
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=7)]
        public LineItemIRMIType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        
        /// <remarks/>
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
}

#pragma warning restore 1591
