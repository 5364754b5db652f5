using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi
{
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.8.3761.0")]
    [XmlType(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class LineItemIVSOType : System.ComponentModel.INotifyPropertyChanged {
        
        private BuyerType buyerField;
        
        private VendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private decimal chargedTaxField;
        
        private bool chargedTaxFieldSpecified;
        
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
        
        private LineItemIVSOType[] lineItemField;
        
        private string lineItemNumberField;
        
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
        
        private string lineItemIdField;
        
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
        
        /// <remarks/>
        [XmlElement(Order=0)]
        public BuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=1)]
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
        [XmlElement(Order=2)]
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
        [XmlElement("ImpositionToProcess", Order=3)]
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
        [XmlElement("JurisdictionOverride", Order=4)]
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
        [XmlElement(Order=5)]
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
        [XmlElement(Order=6)]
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
        [XmlIgnore]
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
        [XmlElement(Order=7)]
        public Purchase Purchase {
            get {
                return this.purchaseField;
            }
            set {
                this.purchaseField = value;
                this.RaisePropertyChanged("Purchase");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=8)]
        public CommodityCode CommodityCode {
            get {
                return this.commodityCodeField;
            }
            set {
                this.commodityCodeField = value;
                this.RaisePropertyChanged("CommodityCode");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=9)]
        public MeasureType Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
                this.RaisePropertyChanged("Quantity");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=10)]
        public MeasureType Weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
                this.RaisePropertyChanged("Weight");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=11)]
        public MeasureType Volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
                this.RaisePropertyChanged("Volume");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=12)]
        public SupplementaryUnitType SupplementaryUnit {
            get {
                return this.supplementaryUnitField;
            }
            set {
                this.supplementaryUnitField = value;
                this.RaisePropertyChanged("SupplementaryUnit");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=13)]
        public CurrencyAmountType StatisticalValue {
            get {
                return this.statisticalValueField;
            }
            set {
                this.statisticalValueField = value;
                this.RaisePropertyChanged("StatisticalValue");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=14)]
        public decimal Freight {
            get {
                return this.freightField;
            }
            set {
                this.freightField = value;
                this.RaisePropertyChanged("Freight");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool FreightSpecified {
            get {
                return this.freightFieldSpecified;
            }
            set {
                this.freightFieldSpecified = value;
                this.RaisePropertyChanged("FreightSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=15)]
        public decimal UnitPrice {
            get {
                return this.unitPriceField;
            }
            set {
                this.unitPriceField = value;
                this.RaisePropertyChanged("UnitPrice");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool UnitPriceSpecified {
            get {
                return this.unitPriceFieldSpecified;
            }
            set {
                this.unitPriceFieldSpecified = value;
                this.RaisePropertyChanged("UnitPriceSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=16)]
        public decimal ExtendedPrice {
            get {
                return this.extendedPriceField;
            }
            set {
                this.extendedPriceField = value;
                this.RaisePropertyChanged("ExtendedPrice");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool ExtendedPriceSpecified {
            get {
                return this.extendedPriceFieldSpecified;
            }
            set {
                this.extendedPriceFieldSpecified = value;
                this.RaisePropertyChanged("ExtendedPriceSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=17)]
        public bool OutsideThreshold {
            get {
                return this.outsideThresholdField;
            }
            set {
                this.outsideThresholdField = value;
                this.RaisePropertyChanged("OutsideThreshold");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool OutsideThresholdSpecified {
            get {
                return this.outsideThresholdFieldSpecified;
            }
            set {
                this.outsideThresholdFieldSpecified = value;
                this.RaisePropertyChanged("OutsideThresholdSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=18)]
        public decimal Variance {
            get {
                return this.varianceField;
            }
            set {
                this.varianceField = value;
                this.RaisePropertyChanged("Variance");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool VarianceSpecified {
            get {
                return this.varianceFieldSpecified;
            }
            set {
                this.varianceFieldSpecified = value;
                this.RaisePropertyChanged("VarianceSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=19)]
        public decimal AmountBilledToDate {
            get {
                return this.amountBilledToDateField;
            }
            set {
                this.amountBilledToDateField = value;
                this.RaisePropertyChanged("AmountBilledToDate");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool AmountBilledToDateSpecified {
            get {
                return this.amountBilledToDateFieldSpecified;
            }
            set {
                this.amountBilledToDateFieldSpecified = value;
                this.RaisePropertyChanged("AmountBilledToDateSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement("Taxes", Order=20)]
        public TaxesType[] Taxes {
            get {
                return this.taxesField;
            }
            set {
                this.taxesField = value;
                this.RaisePropertyChanged("Taxes");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=21)]
        public decimal TotalTax {
            get {
                return this.totalTaxField;
            }
            set {
                this.totalTaxField = value;
                this.RaisePropertyChanged("TotalTax");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool TotalTaxSpecified {
            get {
                return this.totalTaxFieldSpecified;
            }
            set {
                this.totalTaxFieldSpecified = value;
                this.RaisePropertyChanged("TotalTaxSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=22)]
        public FlexibleFields FlexibleFields {
            get {
                return this.flexibleFieldsField;
            }
            set {
                this.flexibleFieldsField = value;
                this.RaisePropertyChanged("FlexibleFields");
            }
        }
        
        /// <remarks/>
        [XmlElement(Order=23)]
        public ReturnsFields ReturnsFields {
            get {
                return this.returnsFieldsField;
            }
            set {
                this.returnsFieldsField = value;
                this.RaisePropertyChanged("ReturnsFields");
            }
        }
        
        /// <remarks/>
        [XmlArray(Order=24)]
        [XmlArrayItem("AssistedParameter", IsNullable=false)]
        public AssistedParametersTypeAssistedParameter[] AssistedParameters {
            get {
                return this.assistedParametersField;
            }
            set {
                this.assistedParametersField = value;
                this.RaisePropertyChanged("AssistedParameters");
            }
        }
        
        /// <remarks/>
        [XmlElement("LineItem", Order=25)]
        public LineItemIVSOType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <remarks/>
        [XmlAttribute(DataType="integer")]
        public string lineItemNumber {
            get {
                return this.lineItemNumberField;
            }
            set {
                this.lineItemNumberField = value;
                this.RaisePropertyChanged("lineItemNumber");
            }
        }
        
        /// <remarks/>
        [XmlAttribute(DataType="date")]
        public System.DateTime taxDate {
            get {
                return this.taxDateField;
            }
            set {
                this.taxDateField = value;
                this.RaisePropertyChanged("taxDate");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool taxDateSpecified {
            get {
                return this.taxDateFieldSpecified;
            }
            set {
                this.taxDateFieldSpecified = value;
                this.RaisePropertyChanged("taxDateSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public bool isMulticomponent {
            get {
                return this.isMulticomponentField;
            }
            set {
                this.isMulticomponentField = value;
                this.RaisePropertyChanged("isMulticomponent");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool isMulticomponentSpecified {
            get {
                return this.isMulticomponentFieldSpecified;
            }
            set {
                this.isMulticomponentFieldSpecified = value;
                this.RaisePropertyChanged("isMulticomponentSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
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
        [XmlAttribute]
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
        [XmlIgnore]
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
        [XmlAttribute(DataType="date")]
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
        [XmlIgnore]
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
        [XmlAttribute]
        public string costCenter {
            get {
                return this.costCenterField;
            }
            set {
                this.costCenterField = value;
                this.RaisePropertyChanged("costCenter");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string departmentCode {
            get {
                return this.departmentCodeField;
            }
            set {
                this.departmentCodeField = value;
                this.RaisePropertyChanged("departmentCode");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string generalLedgerAccount {
            get {
                return this.generalLedgerAccountField;
            }
            set {
                this.generalLedgerAccountField = value;
                this.RaisePropertyChanged("generalLedgerAccount");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string materialCode {
            get {
                return this.materialCodeField;
            }
            set {
                this.materialCodeField = value;
                this.RaisePropertyChanged("materialCode");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string projectNumber {
            get {
                return this.projectNumberField;
            }
            set {
                this.projectNumberField = value;
                this.RaisePropertyChanged("projectNumber");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string usage {
            get {
                return this.usageField;
            }
            set {
                this.usageField = value;
                this.RaisePropertyChanged("usage");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string usageClass {
            get {
                return this.usageClassField;
            }
            set {
                this.usageClassField = value;
                this.RaisePropertyChanged("usageClass");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string vendorSKU {
            get {
                return this.vendorSKUField;
            }
            set {
                this.vendorSKUField = value;
                this.RaisePropertyChanged("vendorSKU");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string countryOfOriginISOCode {
            get {
                return this.countryOfOriginISOCodeField;
            }
            set {
                this.countryOfOriginISOCodeField = value;
                this.RaisePropertyChanged("countryOfOriginISOCode");
            }
        }
        
        /// <remarks/>
        [XmlAttribute(DataType="positiveInteger")]
        public string modeOfTransport {
            get {
                return this.modeOfTransportField;
            }
            set {
                this.modeOfTransportField = value;
                this.RaisePropertyChanged("modeOfTransport");
            }
        }
        
        /// <remarks/>
        [XmlAttribute(DataType="positiveInteger")]
        public string natureOfTransaction {
            get {
                return this.natureOfTransactionField;
            }
            set {
                this.natureOfTransactionField = value;
                this.RaisePropertyChanged("natureOfTransaction");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string intrastatCommodityCode {
            get {
                return this.intrastatCommodityCodeField;
            }
            set {
                this.intrastatCommodityCodeField = value;
                this.RaisePropertyChanged("intrastatCommodityCode");
            }
        }
        
        /// <remarks/>
        [XmlAttribute(DataType="integer")]
        public string netMassKilograms {
            get {
                return this.netMassKilogramsField;
            }
            set {
                this.netMassKilogramsField = value;
                this.RaisePropertyChanged("netMassKilograms");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string lineItemId {
            get {
                return this.lineItemIdField;
            }
            set {
                this.lineItemIdField = value;
                this.RaisePropertyChanged("lineItemId");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public bool taxIncludedIndicator {
            get {
                return this.taxIncludedIndicatorField;
            }
            set {
                this.taxIncludedIndicatorField = value;
                this.RaisePropertyChanged("taxIncludedIndicator");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool taxIncludedIndicatorSpecified {
            get {
                return this.taxIncludedIndicatorFieldSpecified;
            }
            set {
                this.taxIncludedIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("taxIncludedIndicatorSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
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
        [XmlIgnore]
        public bool transactionTypeSpecified {
            get {
                return this.transactionTypeFieldSpecified;
            }
            set {
                this.transactionTypeFieldSpecified = value;
                this.RaisePropertyChanged("transactionTypeSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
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
        [XmlIgnore]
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
        [XmlAttribute(DataType="date")]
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
        [XmlIgnore]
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
        [XmlAttribute]
        public decimal blockingOverridePercent {
            get {
                return this.blockingOverridePercentField;
            }
            set {
                this.blockingOverridePercentField = value;
                this.RaisePropertyChanged("blockingOverridePercent");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool blockingOverridePercentSpecified {
            get {
                return this.blockingOverridePercentFieldSpecified;
            }
            set {
                this.blockingOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("blockingOverridePercentSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public decimal partialExemptRecoverableOverridePercent {
            get {
                return this.partialExemptRecoverableOverridePercentField;
            }
            set {
                this.partialExemptRecoverableOverridePercentField = value;
                this.RaisePropertyChanged("partialExemptRecoverableOverridePercent");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool partialExemptRecoverableOverridePercentSpecified {
            get {
                return this.partialExemptRecoverableOverridePercentFieldSpecified;
            }
            set {
                this.partialExemptRecoverableOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("partialExemptRecoverableOverridePercentSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public PointOfTitleTransferCodeType titleTransfer {
            get {
                return this.titleTransferField;
            }
            set {
                this.titleTransferField = value;
                this.RaisePropertyChanged("titleTransfer");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool titleTransferSpecified {
            get {
                return this.titleTransferFieldSpecified;
            }
            set {
                this.titleTransferFieldSpecified = value;
                this.RaisePropertyChanged("titleTransferSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public ChainTransactionPhaseCodeType chainTransactionPhase {
            get {
                return this.chainTransactionPhaseField;
            }
            set {
                this.chainTransactionPhaseField = value;
                this.RaisePropertyChanged("chainTransactionPhase");
            }
        }
        
        /// <remarks/>
        [XmlIgnore]
        public bool chainTransactionPhaseSpecified {
            get {
                return this.chainTransactionPhaseFieldSpecified;
            }
            set {
                this.chainTransactionPhaseFieldSpecified = value;
                this.RaisePropertyChanged("chainTransactionPhaseSpecified");
            }
        }
        
        /// <remarks/>
        [XmlAttribute]
        public string exportProcedure {
            get {
                return this.exportProcedureField;
            }
            set {
                this.exportProcedureField = value;
                this.RaisePropertyChanged("exportProcedure");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
