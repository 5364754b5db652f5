using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi
{
	[Serializable]
	[GeneratedCode("System.Xml", "4.8.3761.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
	[XmlInclude(typeof(InvoiceRequestType))]
	[XmlInclude(typeof(DistributeTaxRequestType))]
	[XmlInclude(typeof(PurchaseOrderRequestType))]
	[XmlInclude(typeof(DistributeTaxProcurementRequestType))]
	[XmlInclude(typeof(BuyerInputTaxRequestType))]
	[XmlInclude(typeof(ERSRequestType))]
	[XmlInclude(typeof(AssetMovementRequestType))]
	[XmlInclude(typeof(InvoiceVerificationRequestType))]
	[XmlInclude(typeof(QuotationRequestType))]
	[XmlInclude(typeof(InventoryRemovalRequestType))]
	[XmlInclude(typeof(AccrualRequestType))]
	public class TaxTransactionRequestType : object, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[Serializable]
	[GeneratedCode("System.Xml", "4.8.3761.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
	public class LineItemATIType : object, INotifyPropertyChanged
	{
		private BuyerType buyerField;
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
		private InputTax[] inputTaxField;
		private decimal landedCostField;
		private bool landedCostFieldSpecified;
		private decimal amountBilledToDateField;
		private bool amountBilledToDateFieldSpecified;
		private FlexibleFields flexibleFieldsField;
		private ReturnsFields returnsFieldsField;
		private LineItemATIType[] lineItemField;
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

		[XmlElement(Order = 0)]
		public BuyerType Buyer
		{
			get
			{
				return this.buyerField;
			}
			set
			{
				this.buyerField = value;
				this.RaisePropertyChanged("Buyer");
			}
		}

		[XmlElement(Order = 1)]
		public VendorType Vendor
		{
			get
			{
				return this.vendorField;
			}
			set
			{
				this.vendorField = value;
				this.RaisePropertyChanged("Vendor");
			}
		}

		[XmlElement(Order = 2)]
		public TaxOverride TaxOverride
		{
			get
			{
				return this.taxOverrideField;
			}
			set
			{
				this.taxOverrideField = value;
				this.RaisePropertyChanged("TaxOverride");
			}
		}

		[XmlElement("ImpositionToProcess", Order = 3)]
		public ImpositionToProcess[] ImpositionToProcess
		{
			get
			{
				return this.impositionToProcessField;
			}
			set
			{
				this.impositionToProcessField = value;
				this.RaisePropertyChanged("ImpositionToProcess");
			}
		}

		[XmlElement("JurisdictionOverride", Order = 4)]
		public JurisdictionOverride[] JurisdictionOverride
		{
			get
			{
				return this.jurisdictionOverrideField;
			}
			set
			{
				this.jurisdictionOverrideField = value;
				this.RaisePropertyChanged("JurisdictionOverride");
			}
		}

		[XmlElement(Order = 5)]
		public SitusOverride SitusOverride
		{
			get
			{
				return this.situsOverrideField;
			}
			set
			{
				this.situsOverrideField = value;
				this.RaisePropertyChanged("SitusOverride");
			}
		}

		[XmlElement(Order = 6)]
		public Purchase Purchase
		{
			get
			{
				return this.purchaseField;
			}
			set
			{
				this.purchaseField = value;
				this.RaisePropertyChanged("Purchase");
			}
		}

		[XmlElement(Order = 7)]
		public CommodityCode CommodityCode
		{
			get
			{
				return this.commodityCodeField;
			}
			set
			{
				this.commodityCodeField = value;
				this.RaisePropertyChanged("CommodityCode");
			}
		}

		[XmlElement(Order = 8)]
		public MeasureType Quantity
		{
			get
			{
				return this.quantityField;
			}
			set
			{
				this.quantityField = value;
				this.RaisePropertyChanged("Quantity");
			}
		}

		[XmlElement(Order = 9)]
		public MeasureType Weight
		{
			get
			{
				return this.weightField;
			}
			set
			{
				this.weightField = value;
				this.RaisePropertyChanged("Weight");
			}
		}

		[XmlElement(Order = 10)]
		public MeasureType Volume
		{
			get
			{
				return this.volumeField;
			}
			set
			{
				this.volumeField = value;
				this.RaisePropertyChanged("Volume");
			}
		}

		[XmlElement(Order = 11)]
		public SupplementaryUnitType SupplementaryUnit
		{
			get
			{
				return this.supplementaryUnitField;
			}
			set
			{
				this.supplementaryUnitField = value;
				this.RaisePropertyChanged("SupplementaryUnit");
			}
		}

		[XmlElement(Order = 12)]
		public CurrencyAmountType StatisticalValue
		{
			get
			{
				return this.statisticalValueField;
			}
			set
			{
				this.statisticalValueField = value;
				this.RaisePropertyChanged("StatisticalValue");
			}
		}

		[XmlElement(Order = 13)]
		public decimal Freight
		{
			get
			{
				return this.freightField;
			}
			set
			{
				this.freightField = value;
				this.RaisePropertyChanged("Freight");
			}
		}

		[XmlIgnore]
		public bool FreightSpecified
		{
			get
			{
				return this.freightFieldSpecified;
			}
			set
			{
				this.freightFieldSpecified = value;
				this.RaisePropertyChanged("FreightSpecified");
			}
		}

		[XmlElement(Order = 14)]
		public decimal UnitPrice
		{
			get
			{
				return this.unitPriceField;
			}
			set
			{
				this.unitPriceField = value;
				this.RaisePropertyChanged("UnitPrice");
			}
		}

		[XmlIgnore]
		public bool UnitPriceSpecified
		{
			get
			{
				return this.unitPriceFieldSpecified;
			}
			set
			{
				this.unitPriceFieldSpecified = value;
				this.RaisePropertyChanged("UnitPriceSpecified");
			}
		}

		[XmlElement(Order = 15)]
		public decimal ExtendedPrice
		{
			get
			{
				return this.extendedPriceField;
			}
			set
			{
				this.extendedPriceField = value;
				this.RaisePropertyChanged("ExtendedPrice");
			}
		}

		[XmlIgnore]
		public bool ExtendedPriceSpecified
		{
			get
			{
				return this.extendedPriceFieldSpecified;
			}
			set
			{
				this.extendedPriceFieldSpecified = value;
				this.RaisePropertyChanged("ExtendedPriceSpecified");
			}
		}

		[XmlElement(Order = 16)]
		public decimal ChargedTax
		{
			get
			{
				return this.chargedTaxField;
			}
			set
			{
				this.chargedTaxField = value;
				this.RaisePropertyChanged("ChargedTax");
			}
		}

		[XmlIgnore]
		public bool ChargedTaxSpecified
		{
			get
			{
				return this.chargedTaxFieldSpecified;
			}
			set
			{
				this.chargedTaxFieldSpecified = value;
				this.RaisePropertyChanged("ChargedTaxSpecified");
			}
		}

		[XmlElement("InputTax", Order = 17)]
		public InputTax[] InputTax
		{
			get
			{
				return this.inputTaxField;
			}
			set
			{
				this.inputTaxField = value;
				this.RaisePropertyChanged("InputTax");
			}
		}

		[XmlElement(Order = 18)]
		public decimal LandedCost
		{
			get
			{
				return this.landedCostField;
			}
			set
			{
				this.landedCostField = value;
				this.RaisePropertyChanged("LandedCost");
			}
		}

		[XmlIgnore]
		public bool LandedCostSpecified
		{
			get
			{
				return this.landedCostFieldSpecified;
			}
			set
			{
				this.landedCostFieldSpecified = value;
				this.RaisePropertyChanged("LandedCostSpecified");
			}
		}

		[XmlElement(Order = 19)]
		public decimal AmountBilledToDate
		{
			get
			{
				return this.amountBilledToDateField;
			}
			set
			{
				this.amountBilledToDateField = value;
				this.RaisePropertyChanged("AmountBilledToDate");
			}
		}

		[XmlIgnore]
		public bool AmountBilledToDateSpecified
		{
			get
			{
				return this.amountBilledToDateFieldSpecified;
			}
			set
			{
				this.amountBilledToDateFieldSpecified = value;
				this.RaisePropertyChanged("AmountBilledToDateSpecified");
			}
		}

		[XmlElement(Order = 20)]
		public FlexibleFields FlexibleFields
		{
			get
			{
				return this.flexibleFieldsField;
			}
			set
			{
				this.flexibleFieldsField = value;
				this.RaisePropertyChanged("FlexibleFields");
			}
		}

		[XmlElement(Order = 21)]
		public ReturnsFields ReturnsFields
		{
			get
			{
				return this.returnsFieldsField;
			}
			set
			{
				this.returnsFieldsField = value;
				this.RaisePropertyChanged("ReturnsFields");
			}
		}

		[XmlElement("LineItem", Order = 22)]
		public LineItemATIType[] LineItem
		{
			get
			{
				return this.lineItemField;
			}
			set
			{
				this.lineItemField = value;
				this.RaisePropertyChanged("LineItem");
			}
		}

		[XmlAttribute(DataType = "integer")]
		public string lineItemNumber
		{
			get
			{
				return this.lineItemNumberField;
			}
			set
			{
				this.lineItemNumberField = value;
				this.RaisePropertyChanged("lineItemNumber");
			}
		}

		[XmlAttribute(DataType = "date")]
		public System.DateTime taxDate
		{
			get
			{
				return this.taxDateField;
			}
			set
			{
				this.taxDateField = value;
				this.RaisePropertyChanged("taxDate");
			}
		}

		[XmlIgnore]
		public bool taxDateSpecified
		{
			get
			{
				return this.taxDateFieldSpecified;
			}
			set
			{
				this.taxDateFieldSpecified = value;
				this.RaisePropertyChanged("taxDateSpecified");
			}
		}

		[XmlAttribute]
		public bool isMulticomponent
		{
			get
			{
				return this.isMulticomponentField;
			}
			set
			{
				this.isMulticomponentField = value;
				this.RaisePropertyChanged("isMulticomponent");
			}
		}

		[XmlIgnore]
		public bool isMulticomponentSpecified
		{
			get
			{
				return this.isMulticomponentFieldSpecified;
			}
			set
			{
				this.isMulticomponentFieldSpecified = value;
				this.RaisePropertyChanged("isMulticomponentSpecified");
			}
		}

		[XmlAttribute]
		public string locationCode
		{
			get
			{
				return this.locationCodeField;
			}
			set
			{
				this.locationCodeField = value;
				this.RaisePropertyChanged("locationCode");
			}
		}

		[XmlAttribute]
		public DeliveryTermCodeType deliveryTerm
		{
			get
			{
				return this.deliveryTermField;
			}
			set
			{
				this.deliveryTermField = value;
				this.RaisePropertyChanged("deliveryTerm");
			}
		}

		[XmlIgnore]
		public bool deliveryTermSpecified
		{
			get
			{
				return this.deliveryTermFieldSpecified;
			}
			set
			{
				this.deliveryTermFieldSpecified = value;
				this.RaisePropertyChanged("deliveryTermSpecified");
			}
		}

		[XmlAttribute(DataType = "date")]
		public System.DateTime postingDate
		{
			get
			{
				return this.postingDateField;
			}
			set
			{
				this.postingDateField = value;
				this.RaisePropertyChanged("postingDate");
			}
		}

		[XmlIgnore]
		public bool postingDateSpecified
		{
			get
			{
				return this.postingDateFieldSpecified;
			}
			set
			{
				this.postingDateFieldSpecified = value;
				this.RaisePropertyChanged("postingDateSpecified");
			}
		}

		[XmlAttribute]
		public string costCenter
		{
			get
			{
				return this.costCenterField;
			}
			set
			{
				this.costCenterField = value;
				this.RaisePropertyChanged("costCenter");
			}
		}

		[XmlAttribute]
		public string departmentCode
		{
			get
			{
				return this.departmentCodeField;
			}
			set
			{
				this.departmentCodeField = value;
				this.RaisePropertyChanged("departmentCode");
			}
		}

		[XmlAttribute]
		public string generalLedgerAccount
		{
			get
			{
				return this.generalLedgerAccountField;
			}
			set
			{
				this.generalLedgerAccountField = value;
				this.RaisePropertyChanged("generalLedgerAccount");
			}
		}

		[XmlAttribute]
		public string materialCode
		{
			get
			{
				return this.materialCodeField;
			}
			set
			{
				this.materialCodeField = value;
				this.RaisePropertyChanged("materialCode");
			}
		}

		[XmlAttribute]
		public string projectNumber
		{
			get
			{
				return this.projectNumberField;
			}
			set
			{
				this.projectNumberField = value;
				this.RaisePropertyChanged("projectNumber");
			}
		}

		[XmlAttribute]
		public string usage
		{
			get
			{
				return this.usageField;
			}
			set
			{
				this.usageField = value;
				this.RaisePropertyChanged("usage");
			}
		}

		[XmlAttribute]
		public string usageClass
		{
			get
			{
				return this.usageClassField;
			}
			set
			{
				this.usageClassField = value;
				this.RaisePropertyChanged("usageClass");
			}
		}

		[XmlAttribute]
		public string vendorSKU
		{
			get
			{
				return this.vendorSKUField;
			}
			set
			{
				this.vendorSKUField = value;
				this.RaisePropertyChanged("vendorSKU");
			}
		}

		[XmlAttribute]
		public string countryOfOriginISOCode
		{
			get
			{
				return this.countryOfOriginISOCodeField;
			}
			set
			{
				this.countryOfOriginISOCodeField = value;
				this.RaisePropertyChanged("countryOfOriginISOCode");
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string modeOfTransport
		{
			get
			{
				return this.modeOfTransportField;
			}
			set
			{
				this.modeOfTransportField = value;
				this.RaisePropertyChanged("modeOfTransport");
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string natureOfTransaction
		{
			get
			{
				return this.natureOfTransactionField;
			}
			set
			{
				this.natureOfTransactionField = value;
				this.RaisePropertyChanged("natureOfTransaction");
			}
		}

		[XmlAttribute]
		public string intrastatCommodityCode
		{
			get
			{
				return this.intrastatCommodityCodeField;
			}
			set
			{
				this.intrastatCommodityCodeField = value;
				this.RaisePropertyChanged("intrastatCommodityCode");
			}
		}

		[XmlAttribute(DataType = "integer")]
		public string netMassKilograms
		{
			get
			{
				return this.netMassKilogramsField;
			}
			set
			{
				this.netMassKilogramsField = value;
				this.RaisePropertyChanged("netMassKilograms");
			}
		}

		[XmlAttribute]
		public string lineItemId
		{
			get
			{
				return this.lineItemIdField;
			}
			set
			{
				this.lineItemIdField = value;
				this.RaisePropertyChanged("lineItemId");
			}
		}

		[XmlAttribute]
		public bool taxIncludedIndicator
		{
			get
			{
				return this.taxIncludedIndicatorField;
			}
			set
			{
				this.taxIncludedIndicatorField = value;
				this.RaisePropertyChanged("taxIncludedIndicator");
			}
		}

		[XmlIgnore]
		public bool taxIncludedIndicatorSpecified
		{
			get
			{
				return this.taxIncludedIndicatorFieldSpecified;
			}
			set
			{
				this.taxIncludedIndicatorFieldSpecified = value;
				this.RaisePropertyChanged("taxIncludedIndicatorSpecified");
			}
		}

		[XmlAttribute]
		public ProcurementTransactionType transactionType
		{
			get
			{
				return this.transactionTypeField;
			}
			set
			{
				this.transactionTypeField = value;
				this.RaisePropertyChanged("transactionType");
			}
		}

		[XmlIgnore]
		public bool transactionTypeSpecified
		{
			get
			{
				return this.transactionTypeFieldSpecified;
			}
			set
			{
				this.transactionTypeFieldSpecified = value;
				this.RaisePropertyChanged("transactionTypeSpecified");
			}
		}

		[XmlAttribute]
		public SimplificationCodeType simplificationCode
		{
			get
			{
				return this.simplificationCodeField;
			}
			set
			{
				this.simplificationCodeField = value;
				this.RaisePropertyChanged("simplificationCode");
			}
		}

		[XmlIgnore]
		public bool simplificationCodeSpecified
		{
			get
			{
				return this.simplificationCodeFieldSpecified;
			}
			set
			{
				this.simplificationCodeFieldSpecified = value;
				this.RaisePropertyChanged("simplificationCodeSpecified");
			}
		}

		[XmlAttribute(DataType = "date")]
		public System.DateTime recoverableDate
		{
			get
			{
				return this.recoverableDateField;
			}
			set
			{
				this.recoverableDateField = value;
				this.RaisePropertyChanged("recoverableDate");
			}
		}

		[XmlIgnore]
		public bool recoverableDateSpecified
		{
			get
			{
				return this.recoverableDateFieldSpecified;
			}
			set
			{
				this.recoverableDateFieldSpecified = value;
				this.RaisePropertyChanged("recoverableDateSpecified");
			}
		}

		[XmlAttribute]
		public decimal blockingOverridePercent
		{
			get
			{
				return this.blockingOverridePercentField;
			}
			set
			{
				this.blockingOverridePercentField = value;
				this.RaisePropertyChanged("blockingOverridePercent");
			}
		}

		[XmlIgnore]
		public bool blockingOverridePercentSpecified
		{
			get
			{
				return this.blockingOverridePercentFieldSpecified;
			}
			set
			{
				this.blockingOverridePercentFieldSpecified = value;
				this.RaisePropertyChanged("blockingOverridePercentSpecified");
			}
		}

		[XmlAttribute]
		public decimal partialExemptRecoverableOverridePercent
		{
			get
			{
				return this.partialExemptRecoverableOverridePercentField;
			}
			set
			{
				this.partialExemptRecoverableOverridePercentField = value;
				this.RaisePropertyChanged("partialExemptRecoverableOverridePercent");
			}
		}

		[XmlIgnore]
		public bool partialExemptRecoverableOverridePercentSpecified
		{
			get
			{
				return this.partialExemptRecoverableOverridePercentFieldSpecified;
			}
			set
			{
				this.partialExemptRecoverableOverridePercentFieldSpecified = value;
				this.RaisePropertyChanged("partialExemptRecoverableOverridePercentSpecified");
			}
		}

		[XmlAttribute]
		public PointOfTitleTransferCodeType titleTransfer
		{
			get
			{
				return this.titleTransferField;
			}
			set
			{
				this.titleTransferField = value;
				this.RaisePropertyChanged("titleTransfer");
			}
		}

		[XmlIgnore]
		public bool titleTransferSpecified
		{
			get
			{
				return this.titleTransferFieldSpecified;
			}
			set
			{
				this.titleTransferFieldSpecified = value;
				this.RaisePropertyChanged("titleTransferSpecified");
			}
		}

		[XmlAttribute]
		public ChainTransactionPhaseCodeType chainTransactionPhase
		{
			get
			{
				return this.chainTransactionPhaseField;
			}
			set
			{
				this.chainTransactionPhaseField = value;
				this.RaisePropertyChanged("chainTransactionPhase");
			}
		}

		[XmlIgnore]
		public bool chainTransactionPhaseSpecified
		{
			get
			{
				return this.chainTransactionPhaseFieldSpecified;
			}
			set
			{
				this.chainTransactionPhaseFieldSpecified = value;
				this.RaisePropertyChanged("chainTransactionPhaseSpecified");
			}
		}

		[XmlAttribute]
		public string exportProcedure
		{
			get
			{
				return this.exportProcedureField;
			}
			set
			{
				this.exportProcedureField = value;
				this.RaisePropertyChanged("exportProcedure");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
