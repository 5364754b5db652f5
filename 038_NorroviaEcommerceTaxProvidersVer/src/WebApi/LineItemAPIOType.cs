#pragma warning disable 1591

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeleteResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ARBillingSyncResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RollbackResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReversalResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AccrualSyncResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TransactionExistsResponseType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(APInvoiceSyncResponseType))]
    public class TaxSynchronizationResponseType : object, System.ComponentModel.INotifyPropertyChanged {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LineItemAPIOType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private InvoiceVerificationBuyerType buyerField;
        
        private VendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private Purchase purchaseField;
        
        private CommodityCode commodityCodeField;
        
        private MeasureType quantityField;
        
        private MeasureType weightField;
        
        private MeasureType volumeField;
        
        private SupplementaryUnitType supplementaryUnitField;
        
        private CurrencyAmountType statisticalValueField;
        
        private decimal freightField;
        
        private bool freightFieldSpecified;
        
        private decimal unitPriceField;
        
        private bool unitPriceFieldSpecified;
        
        private decimal extendedPriceField;
        
        private bool extendedPriceFieldSpecified;
        
        private decimal chargedTaxField;
        
        private bool chargedTaxFieldSpecified;
        
        private bool outsideThresholdField;
        
        private bool outsideThresholdFieldSpecified;
        
        private decimal varianceField;
        
        private bool varianceFieldSpecified;
        
        private decimal amountBilledToDateField;
        
        private bool amountBilledToDateFieldSpecified;
        
        private TaxesType[] taxesField;
        
        private decimal totalTaxField;
        
        private bool totalTaxFieldSpecified;
        
        private FlexibleFields flexibleFieldsField;
        
        private ReturnsFields returnsFieldsField;
        
        private AssistedParametersTypeAssistedParameter[] assistedParametersField;
        
        private LineItemAPIOType[] lineItemField;
        
        private string lineItemNumberField;
        
        private string lineItemIdField;
        
        private System.DateTime taxDateField;
        
        private bool taxDateFieldSpecified;
        
        private bool isMulticomponentField;
        
        private bool isMulticomponentFieldSpecified;
        
        private string locationCodeField;
        
        private DeliveryTermCodeType deliveryTermField;
        
        private bool deliveryTermFieldSpecified;
        
        private System.DateTime postingDateField;
        
        private bool postingDateFieldSpecified;
        
        private string costCenterField;
        
        private string departmentCodeField;
        
        private string generalLedgerAccountField;
        
        private string materialCodeField;
        
        private string projectNumberField;
        
        private string usageField;
        
        private string usageClassField;
        
        private string vendorSKUField;
        
        private string countryOfOriginISOCodeField;
        
        private string modeOfTransportField;
        
        private string natureOfTransactionField;
        
        private string intrastatCommodityCodeField;
        
        private string netMassKilogramsField;
        
        private bool taxIncludedIndicatorField;
        
        private bool taxIncludedIndicatorFieldSpecified;
        
        private ProcurementTransactionType transactionTypeField;
        
        private bool transactionTypeFieldSpecified;
        
        private SimplificationCodeType simplificationCodeField;
        
        private bool simplificationCodeFieldSpecified;
        
        private System.DateTime recoverableDateField;
        
        private bool recoverableDateFieldSpecified;
        
        private decimal blockingOverridePercentField;
        
        private bool blockingOverridePercentFieldSpecified;
        
        private decimal partialExemptRecoverableOverridePercentField;
        
        private bool partialExemptRecoverableOverridePercentFieldSpecified;
        
        private PointOfTitleTransferCodeType titleTransferField;
        
        private bool titleTransferFieldSpecified;
        
        private ChainTransactionPhaseCodeType chainTransactionPhaseField;
        
        private bool chainTransactionPhaseFieldSpecified;
        
        private string exportProcedureField;
        
        private SyncronizationCodeType syncTypeField;
        
        private bool syncTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public InvoiceVerificationBuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public VendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=3)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=4)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public Purchase Purchase {
            get {
                return this.purchaseField;
            }
            set {
                this.purchaseField = value;
                this.RaisePropertyChanged("Purchase");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public CommodityCode CommodityCode {
            get {
                return this.commodityCodeField;
            }
            set {
                this.commodityCodeField = value;
                this.RaisePropertyChanged("CommodityCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public MeasureType Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
                this.RaisePropertyChanged("Quantity");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public MeasureType Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
                this.RaisePropertyChanged("Weight");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public MeasureType Volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
                this.RaisePropertyChanged("Volume");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public SupplementaryUnitType SupplementaryUnit {
            get {
                return this.supplementaryUnitField;
            }
            set {
                this.supplementaryUnitField = value;
                this.RaisePropertyChanged("SupplementaryUnit");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public CurrencyAmountType StatisticalValue {
            get {
                return this.statisticalValueField;
            }
            set {
                this.statisticalValueField = value;
                this.RaisePropertyChanged("StatisticalValue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public decimal Freight {
            get {
                return this.freightField;
            }
            set {
                this.freightField = value;
                this.RaisePropertyChanged("Freight");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FreightSpecified {
            get {
                return this.freightFieldSpecified;
            }
            set {
                this.freightFieldSpecified = value;
                this.RaisePropertyChanged("FreightSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public decimal UnitPrice {
            get {
                return this.unitPriceField;
            }
            set {
                this.unitPriceField = value;
                this.RaisePropertyChanged("UnitPrice");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPriceSpecified {
            get {
                return this.unitPriceFieldSpecified;
            }
            set {
                this.unitPriceFieldSpecified = value;
                this.RaisePropertyChanged("UnitPriceSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public decimal ExtendedPrice {
            get {
                return this.extendedPriceField;
            }
            set {
                this.extendedPriceField = value;
                this.RaisePropertyChanged("ExtendedPrice");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendedPriceSpecified {
            get {
                return this.extendedPriceFieldSpecified;
            }
            set {
                this.extendedPriceFieldSpecified = value;
                this.RaisePropertyChanged("ExtendedPriceSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public bool OutsideThreshold {
            get {
                return this.outsideThresholdField;
            }
            set {
                this.outsideThresholdField = value;
                this.RaisePropertyChanged("OutsideThreshold");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutsideThresholdSpecified {
            get {
                return this.outsideThresholdFieldSpecified;
            }
            set {
                this.outsideThresholdFieldSpecified = value;
                this.RaisePropertyChanged("OutsideThresholdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public decimal Variance {
            get {
                return this.varianceField;
            }
            set {
                this.varianceField = value;
                this.RaisePropertyChanged("Variance");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VarianceSpecified {
            get {
                return this.varianceFieldSpecified;
            }
            set {
                this.varianceFieldSpecified = value;
                this.RaisePropertyChanged("VarianceSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public decimal AmountBilledToDate {
            get {
                return this.amountBilledToDateField;
            }
            set {
                this.amountBilledToDateField = value;
                this.RaisePropertyChanged("AmountBilledToDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AmountBilledToDateSpecified {
            get {
                return this.amountBilledToDateFieldSpecified;
            }
            set {
                this.amountBilledToDateFieldSpecified = value;
                this.RaisePropertyChanged("AmountBilledToDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Taxes", Order=20)]
        public TaxesType[] Taxes {
            get {
                return this.taxesField;
            }
            set {
                this.taxesField = value;
                this.RaisePropertyChanged("Taxes");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public FlexibleFields FlexibleFields {
            get {
                return this.flexibleFieldsField;
            }
            set {
                this.flexibleFieldsField = value;
                this.RaisePropertyChanged("FlexibleFields");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public ReturnsFields ReturnsFields {
            get {
                return this.returnsFieldsField;
            }
            set {
                this.returnsFieldsField = value;
                this.RaisePropertyChanged("ReturnsFields");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=24)]
        [System.Xml.Serialization.XmlArrayItemAttribute("AssistedParameter", IsNullable=false)]
        public AssistedParametersTypeAssistedParameter[] AssistedParameters {
            get {
                return this.assistedParametersField;
            }
            set {
                this.assistedParametersField = value;
                this.RaisePropertyChanged("AssistedParameters");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order=25)]
        public LineItemAPIOType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string lineItemNumber {
            get {
                return this.lineItemNumberField;
            }
            set {
                this.lineItemNumberField = value;
                this.RaisePropertyChanged("lineItemNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lineItemId {
            get {
                return this.lineItemIdField;
            }
            set {
                this.lineItemIdField = value;
                this.RaisePropertyChanged("lineItemId");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime taxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
                this.RaisePropertyChanged("taxDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxDateSpecified {
            get {
                return this.taxDateFieldSpecified;
            }
            set {
                this.taxDateFieldSpecified = value;
                this.RaisePropertyChanged("taxDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isMulticomponent {
            get {
                return this.isMulticomponentField;
            }
            set {
                this.isMulticomponentField = value;
                this.RaisePropertyChanged("isMulticomponent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isMulticomponentSpecified {
            get {
                return this.isMulticomponentFieldSpecified;
            }
            set {
                this.isMulticomponentFieldSpecified = value;
                this.RaisePropertyChanged("isMulticomponentSpecified");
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
        public string costCenter {
            get {
                return this.costCenterField;
            }
            set {
                this.costCenterField = value;
                this.RaisePropertyChanged("costCenter");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string departmentCode {
            get {
                return this.departmentCodeField;
            }
            set {
                this.departmentCodeField = value;
                this.RaisePropertyChanged("departmentCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string generalLedgerAccount {
            get {
                return this.generalLedgerAccountField;
            }
            set {
                this.generalLedgerAccountField = value;
                this.RaisePropertyChanged("generalLedgerAccount");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string materialCode {
            get {
                return this.materialCodeField;
            }
            set {
                this.materialCodeField = value;
                this.RaisePropertyChanged("materialCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string projectNumber {
            get {
                return this.projectNumberField;
            }
            set {
                this.projectNumberField = value;
                this.RaisePropertyChanged("projectNumber");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string usage {
            get {
                return this.usageField;
            }
            set {
                this.usageField = value;
                this.RaisePropertyChanged("usage");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string usageClass {
            get {
                return this.usageClassField;
            }
            set {
                this.usageClassField = value;
                this.RaisePropertyChanged("usageClass");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vendorSKU {
            get {
                return this.vendorSKUField;
            }
            set {
                this.vendorSKUField = value;
                this.RaisePropertyChanged("vendorSKU");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string countryOfOriginISOCode {
            get {
                return this.countryOfOriginISOCodeField;
            }
            set {
                this.countryOfOriginISOCodeField = value;
                this.RaisePropertyChanged("countryOfOriginISOCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string modeOfTransport {
            get {
                return this.modeOfTransportField;
            }
            set {
                this.modeOfTransportField = value;
                this.RaisePropertyChanged("modeOfTransport");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string natureOfTransaction {
            get {
                return this.natureOfTransactionField;
            }
            set {
                this.natureOfTransactionField = value;
                this.RaisePropertyChanged("natureOfTransaction");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string intrastatCommodityCode {
            get {
                return this.intrastatCommodityCodeField;
            }
            set {
                this.intrastatCommodityCodeField = value;
                this.RaisePropertyChanged("intrastatCommodityCode");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string netMassKilograms {
            get {
                return this.netMassKilogramsField;
            }
            set {
                this.netMassKilogramsField = value;
                this.RaisePropertyChanged("netMassKilograms");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool taxIncludedIndicator {
            get {
                return this.taxIncludedIndicatorField;
            }
            set {
                this.taxIncludedIndicatorField = value;
                this.RaisePropertyChanged("taxIncludedIndicator");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxIncludedIndicatorSpecified {
            get {
                return this.taxIncludedIndicatorFieldSpecified;
            }
            set {
                this.taxIncludedIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("taxIncludedIndicatorSpecified");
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
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transactionTypeSpecified {
            get {
                return this.transactionTypeFieldSpecified;
            }
            set {
                this.transactionTypeFieldSpecified = value;
                this.RaisePropertyChanged("transactionTypeSpecified");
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
        public decimal blockingOverridePercent {
            get {
                return this.blockingOverridePercentField;
            }
            set {
                this.blockingOverridePercentField = value;
                this.RaisePropertyChanged("blockingOverridePercent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool blockingOverridePercentSpecified {
            get {
                return this.blockingOverridePercentFieldSpecified;
            }
            set {
                this.blockingOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("blockingOverridePercentSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal partialExemptRecoverableOverridePercent {
            get {
                return this.partialExemptRecoverableOverridePercentField;
            }
            set {
                this.partialExemptRecoverableOverridePercentField = value;
                this.RaisePropertyChanged("partialExemptRecoverableOverridePercent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partialExemptRecoverableOverridePercentSpecified {
            get {
                return this.partialExemptRecoverableOverridePercentFieldSpecified;
            }
            set {
                this.partialExemptRecoverableOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("partialExemptRecoverableOverridePercentSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PointOfTitleTransferCodeType titleTransfer {
            get {
                return this.titleTransferField;
            }
            set {
                this.titleTransferField = value;
                this.RaisePropertyChanged("titleTransfer");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool titleTransferSpecified {
            get {
                return this.titleTransferFieldSpecified;
            }
            set {
                this.titleTransferFieldSpecified = value;
                this.RaisePropertyChanged("titleTransferSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ChainTransactionPhaseCodeType chainTransactionPhase {
            get {
                return this.chainTransactionPhaseField;
            }
            set {
                this.chainTransactionPhaseField = value;
                this.RaisePropertyChanged("chainTransactionPhase");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool chainTransactionPhaseSpecified {
            get {
                return this.chainTransactionPhaseFieldSpecified;
            }
            set {
                this.chainTransactionPhaseFieldSpecified = value;
                this.RaisePropertyChanged("chainTransactionPhaseSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string exportProcedure {
            get {
                return this.exportProcedureField;
            }
            set {
                this.exportProcedureField = value;
                this.RaisePropertyChanged("exportProcedure");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SyncronizationCodeType syncType {
            get {
                return this.syncTypeField;
            }
            set {
                this.syncTypeField = value;
                this.RaisePropertyChanged("syncType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool syncTypeSpecified {
            get {
                return this.syncTypeFieldSpecified;
            }
            set {
                this.syncTypeFieldSpecified = value;
                this.RaisePropertyChanged("syncTypeSpecified");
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DeleteResponseType : TaxSynchronizationResponseType {
        private string transactionIdField;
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
    }
}

#pragma warning restore 1591
