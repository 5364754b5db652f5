using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:vertexinc:o-series:tps:7:0")]
    public class LineItemIRMIType : object, System.ComponentModel.INotifyPropertyChanged {

        private OwnerType ownerField;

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

        private decimal costField;

        private bool costFieldSpecified;

        private decimal netBookValueField;

        private bool netBookValueFieldSpecified;

        private decimal totalCostField;

        private bool totalCostFieldSpecified;

        private decimal fairMarketValueField;

        private bool fairMarketValueFieldSpecified;

        private decimal fairRentalValueField;

        private bool fairRentalValueFieldSpecified;

        private decimal extendedPriceField;

        private bool extendedPriceFieldSpecified;

        private FlexibleFields flexibleFieldsField;

        private ReturnsFields returnsFieldsField;

        private LineItemIRMIType[] lineItemField;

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

        private string exportProcedureField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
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
        [System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order = 2)]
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
        [System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order = 3)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 5)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 6)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 7)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 8)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 9)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 10)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 11)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 12)]
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified {
            get {
                return this.costFieldSpecified;
            }
            set {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 13)]
        public decimal NetBookValue {
            get {
                return this.netBookValueField;
            }
            set {
                this.netBookValueField = value;
                this.RaisePropertyChanged("NetBookValue");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetBookValueSpecified {
            get {
                return this.netBookValueFieldSpecified;
            }
            set {
                this.netBookValueFieldSpecified = value;
                this.RaisePropertyChanged("NetBookValueSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 14)]
        public decimal TotalCost {
            get {
                return this.totalCostField;
            }
            set {
                this.totalCostField = value;
                this.RaisePropertyChanged("TotalCost");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalCostSpecified {
            get {
                return this.totalCostFieldSpecified;
            }
            set {
                this.totalCostFieldSpecified = value;
                this.RaisePropertyChanged("TotalCostSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 15)]
        public decimal FairMarketValue {
            get {
                return this.fairMarketValueField;
            }
            set {
                this.fairMarketValueField = value;
                this.RaisePropertyChanged("FairMarketValue");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FairMarketValueSpecified {
            get {
                return this.fairMarketValueFieldSpecified;
            }
            set {
                this.fairMarketValueFieldSpecified = value;
                this.RaisePropertyChanged("FairMarketValueSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 16)]
        public decimal FairRentalValue {
            get {
                return this.fairRentalValueField;
            }
            set {
                this.fairRentalValueField = value;
                this.RaisePropertyChanged("FairRentalValue");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FairRentalValueSpecified {
            get {
                return this.fairRentalValueFieldSpecified;
            }
            set {
                this.fairRentalValueFieldSpecified = value;
                this.RaisePropertyChanged("FairRentalValueSpecified");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 17)]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order = 18)]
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
        [System.Xml.Serialization.XmlElementAttribute(Order = 19)]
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
        [System.Xml.Serialization.XmlElementAttribute("LineItem", Order = 20)]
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
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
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
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "date")]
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "positiveInteger")]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "integer")]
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

        /// <remarks/>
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

        /// <remarks/>
        [field: System.NonSerializedAttribute()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
