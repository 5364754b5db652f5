namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class ERSResponseType : TaxTransactionResponseType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private ERSBuyerType buyerField;
        
        private ERSVendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private decimal additionalTaxesDueField;
        
        private bool additionalTaxesDueFieldSpecified;
        
        private decimal subTotalField;
        
        private bool subTotalFieldSpecified;
        
        private decimal totalField;
        
        private bool totalFieldSpecified;
        
        private decimal totalTaxField;
        
        private bool totalTaxFieldSpecified;
        
        private LineItemEPTOType[] lineItemField;
        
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
        
        private bool calculateSelfAccrualIndicatorField;
        
        private bool calculateSelfAccrualIndicatorFieldSpecified;
        
        private bool postToJournalField;
        
        private bool roundAtLineLevelField;
        
        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;
        
        public ERSResponseType() {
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
        public ERSBuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ERSVendorType Vendor {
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
        public decimal AdditionalTaxesDue {
            get {
                return this.additionalTaxesDueField;
            }
            set {
                this.additionalTaxesDueField = value;
                this.RaisePropertyChanged("AdditionalTaxesDue");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdditionalTaxesDueSpecified {
            get {
                return this.additionalTaxesDueFieldSpecified;
            }
            set {
                this.additionalTaxesDueFieldSpecified = value;
                this.RaisePropertyChanged("AdditionalTaxesDueSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public decimal SubTotal {
            get {
                return this.subTotalField;
            }
            set {
                this.subTotalField = value;
                this.RaisePropertyChanged("SubTotal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SubTotalSpecified {
            get {
                return this.subTotalFieldSpecified;
            }
            set {
                this.subTotalFieldSpecified = value;
                this.RaisePropertyChanged("SubTotalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public decimal Total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
                this.RaisePropertyChanged("Total");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalSpecified {
            get {
                return this.totalFieldSpecified;
            }
            set {
                this.totalFieldSpecified = value;
                this.RaisePropertyChanged("TotalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public decimal TotalTax {
            get {
                return this.totalTaxField;
            }
            set {
                this.totalTaxField = value;
                this.RaisePropertyChanged("TotalTax");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalTaxSpecified {
            get {
                return this.totalTaxFieldSpecified;
            }
            set {
                this.totalTaxFieldSpecified = value;
                this.RaisePropertyChanged("TotalTaxSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=12)]
        public LineItemEPTOType[] LineItem {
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
        public bool calculateSelfAccrualIndicator {
            get {
                return this.calculateSelfAccrualIndicatorField;
            }
            set {
                this.calculateSelfAccrualIndicatorField = value;
                this.RaisePropertyChanged("calculateSelfAccrualIndicator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool calculateSelfAccrualIndicatorSpecified {
            get {
                return this.calculateSelfAccrualIndicatorFieldSpecified;
            }
            set {
                this.calculateSelfAccrualIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("calculateSelfAccrualIndicatorSpecified");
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
    public class BuyerInputTaxResponseType : TaxTransactionResponseType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private BuyerType buyerField;
        
        private VendorType vendorField;
        
        private LineItemBITOType[] lineItemField;
        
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

        private System.DateTime recoverableDateField;

        private bool recoverableDateFieldSpecified;

        private bool postToJournalField;

        private bool roundAtLineLevelField;

        private bool roundAtLineLevelFieldSpecified;

        private System.DateTime paymentDateField;

        private bool paymentDateFieldSpecified;

        private string documentSequenceIdField;

        public BuyerInputTaxResponseType() {
            this.postToJournalField = true;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public CurrencyType Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public CurrencyType OriginalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
                this.RaisePropertyChanged("OriginalCurrency");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public BuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public VendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order = 4)]
        public LineItemBITOType[] LineItem {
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

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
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

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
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

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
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

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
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
}
