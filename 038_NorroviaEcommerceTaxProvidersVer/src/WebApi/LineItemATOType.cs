using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi
{
	[GeneratedCode("System.Xml", "4.8.3761.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
	public class LineItemATOType : INotifyPropertyChanged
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

		private decimal amountBilledToDateField;

		private bool amountBilledToDateFieldSpecified;

		private TaxesType[] taxesField;

		private decimal totalTaxField;

		private bool totalTaxFieldSpecified;

		private FlexibleFields flexibleFieldsField;

		private ReturnsFields returnsFieldsField;

		private AssistedParametersTypeAssistedParameter[] assistedParametersField;

		private LineItemATOType[] lineItemField;

		private string lineItemNumberField;

		private DateTime taxDateField;

		private bool taxDateFieldSpecified;

		private bool isMulticomponentField;

		private bool isMulticomponentFieldSpecified;

		private string locationCodeField;

		private DeliveryTermCodeType deliveryTermField;

		private bool deliveryTermFieldSpecified;

		private DateTime postingDateField;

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

		private DateTime recoverableDateField;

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
				return buyerField;
			}
			set
			{
				buyerField = value;
				RaisePropertyChanged("Buyer");
			}
		}

		[XmlElement(Order = 1)]
		public VendorType Vendor
		{
			get
			{
				return vendorField;
			}
			set
			{
				vendorField = value;
				RaisePropertyChanged("Vendor");
			}
		}

		[XmlElement(Order = 2)]
		public TaxOverride TaxOverride
		{
			get
			{
				return taxOverrideField;
			}
			set
			{
				taxOverrideField = value;
				RaisePropertyChanged("TaxOverride");
			}
		}

		[XmlElement("ImpositionToProcess", Order = 3)]
		public ImpositionToProcess[] ImpositionToProcess
		{
			get
			{
				return impositionToProcessField;
			}
			set
			{
				impositionToProcessField = value;
				RaisePropertyChanged("ImpositionToProcess");
			}
		}

		[XmlElement("JurisdictionOverride", Order = 4)]
		public JurisdictionOverride[] JurisdictionOverride
		{
			get
			{
				return jurisdictionOverrideField;
			}
			set
			{
				jurisdictionOverrideField = value;
				RaisePropertyChanged("JurisdictionOverride");
			}
		}

		[XmlElement(Order = 5)]
		public SitusOverride SitusOverride
		{
			get
			{
				return situsOverrideField;
			}
			set
			{
				situsOverrideField = value;
				RaisePropertyChanged("SitusOverride");
			}
		}

		[XmlElement(Order = 6)]
		public Purchase Purchase
		{
			get
			{
				return purchaseField;
			}
			set
			{
				purchaseField = value;
				RaisePropertyChanged("Purchase");
			}
		}

		[XmlElement(Order = 7)]
		public CommodityCode CommodityCode
		{
			get
			{
				return commodityCodeField;
			}
			set
			{
				commodityCodeField = value;
				RaisePropertyChanged("CommodityCode");
			}
		}

		[XmlElement(Order = 8)]
		public MeasureType Quantity
		{
			get
			{
				return quantityField;
			}
			set
			{
				quantityField = value;
				RaisePropertyChanged("Quantity");
			}
		}

		[XmlElement(Order = 9)]
		public MeasureType Weight
		{
			get
			{
				return weightField;
			}
			set
			{
				weightField = value;
				RaisePropertyChanged("Weight");
			}
		}

		[XmlElement(Order = 10)]
		public MeasureType Volume
		{
			get
			{
				return volumeField;
			}
			set
			{
				volumeField = value;
				RaisePropertyChanged("Volume");
			}
		}

		[XmlElement(Order = 11)]
		public SupplementaryUnitType SupplementaryUnit
		{
			get
			{
				return supplementaryUnitField;
			}
			set
			{
				supplementaryUnitField = value;
				RaisePropertyChanged("SupplementaryUnit");
			}
		}

		[XmlElement(Order = 12)]
		public CurrencyAmountType StatisticalValue
		{
			get
			{
				return statisticalValueField;
			}
			set
			{
				statisticalValueField = value;
				RaisePropertyChanged("StatisticalValue");
			}
		}

		[XmlElement(Order = 13)]
		public decimal Freight
		{
			get
			{
				return freightField;
			}
			set
			{
				freightField = value;
				RaisePropertyChanged("Freight");
			}
		}

		[XmlIgnore]
		public bool FreightSpecified
		{
			get
			{
				return freightFieldSpecified;
			}
			set
			{
				freightFieldSpecified = value;
				RaisePropertyChanged("FreightSpecified");
			}
		}

		[XmlElement(Order = 14)]
		public decimal UnitPrice
		{
			get
			{
				return unitPriceField;
			}
			set
			{
				unitPriceField = value;
				RaisePropertyChanged("UnitPrice");
			}
		}

		[XmlIgnore]
		public bool UnitPriceSpecified
		{
			get
			{
				return unitPriceFieldSpecified;
			}
			set
			{
				unitPriceFieldSpecified = value;
				RaisePropertyChanged("UnitPriceSpecified");
			}
		}

		[XmlElement(Order = 15)]
		public decimal ExtendedPrice
		{
			get
			{
				return extendedPriceField;
			}
			set
			{
				extendedPriceField = value;
				RaisePropertyChanged("ExtendedPrice");
			}
		}

		[XmlIgnore]
		public bool ExtendedPriceSpecified
		{
			get
			{
				return extendedPriceFieldSpecified;
			}
			set
			{
				extendedPriceFieldSpecified = value;
				RaisePropertyChanged("ExtendedPriceSpecified");
			}
		}

		[XmlElement(Order = 16)]
		public decimal ChargedTax
		{
			get
			{
				return chargedTaxField;
			}
			set
			{
				chargedTaxField = value;
				RaisePropertyChanged("ChargedTax");
			}
		}

		[XmlIgnore]
		public bool ChargedTaxSpecified
		{
			get
			{
				return chargedTaxFieldSpecified;
			}
			set
			{
				chargedTaxFieldSpecified = value;
				RaisePropertyChanged("ChargedTaxSpecified");
			}
		}

		[XmlElement(Order = 17)]
		public decimal AmountBilledToDate
		{
			get
			{
				return amountBilledToDateField;
			}
			set
			{
				amountBilledToDateField = value;
				RaisePropertyChanged("AmountBilledToDate");
			}
		}

		[XmlIgnore]
		public bool AmountBilledToDateSpecified
		{
			get
			{
				return amountBilledToDateFieldSpecified;
			}
			set
			{
				amountBilledToDateFieldSpecified = value;
				RaisePropertyChanged("AmountBilledToDateSpecified");
			}
		}

		[XmlElement("Taxes", Order = 18)]
		public TaxesType[] Taxes
		{
			get
			{
				return taxesField;
			}
			set
			{
				taxesField = value;
				RaisePropertyChanged("Taxes");
			}
		}

		[XmlElement(Order = 19)]
		public decimal TotalTax
		{
			get
			{
				return totalTaxField;
			}
			set
			{
				totalTaxField = value;
				RaisePropertyChanged("TotalTax");
			}
		}

		[XmlIgnore]
		public bool TotalTaxSpecified
		{
			get
			{
				return totalTaxFieldSpecified;
			}
			set
			{
				totalTaxFieldSpecified = value;
				RaisePropertyChanged("TotalTaxSpecified");
			}
		}

		[XmlElement(Order = 20)]
		public FlexibleFields FlexibleFields
		{
			get
			{
				return flexibleFieldsField;
			}
			set
			{
				flexibleFieldsField = value;
				RaisePropertyChanged("FlexibleFields");
			}
		}

		[XmlElement(Order = 21)]
		public ReturnsFields ReturnsFields
		{
			get
			{
				return returnsFieldsField;
			}
			set
			{
				returnsFieldsField = value;
				RaisePropertyChanged("ReturnsFields");
			}
		}

		[XmlArray(Order = 22)]
		[XmlArrayItem("AssistedParameter", IsNullable = false)]
		public AssistedParametersTypeAssistedParameter[] AssistedParameters
		{
			get
			{
				return assistedParametersField;
			}
			set
			{
				assistedParametersField = value;
				RaisePropertyChanged("AssistedParameters");
			}
		}

		[XmlElement("LineItem", Order = 23)]
		public LineItemATOType[] LineItem
		{
			get
			{
				return lineItemField;
			}
			set
			{
				lineItemField = value;
				RaisePropertyChanged("LineItem");
			}
		}

		[XmlAttribute(DataType = "integer")]
		public string lineItemNumber
		{
			get
			{
				return lineItemNumberField;
			}
			set
			{
				lineItemNumberField = value;
				RaisePropertyChanged("lineItemNumber");
			}
		}

		[XmlAttribute(DataType = "date")]
		public DateTime taxDate
		{
			get
			{
				return taxDateField;
			}
			set
			{
				taxDateField = value;
				RaisePropertyChanged("taxDate");
			}
		}

		[XmlIgnore]
		public bool taxDateSpecified
		{
			get
			{
				return taxDateFieldSpecified;
			}
			set
			{
				taxDateFieldSpecified = value;
				RaisePropertyChanged("taxDateSpecified");
			}
		}

		[XmlAttribute]
		public bool isMulticomponent
		{
			get
			{
				return isMulticomponentField;
			}
			set
			{
				isMulticomponentField = value;
				RaisePropertyChanged("isMulticomponent");
			}
		}

		[XmlIgnore]
		public bool isMulticomponentSpecified
		{
			get
			{
				return isMulticomponentFieldSpecified;
			}
			set
			{
				isMulticomponentFieldSpecified = value;
				RaisePropertyChanged("isMulticomponentSpecified");
			}
		}

		[XmlAttribute]
		public string locationCode
		{
			get
			{
				return locationCodeField;
			}
			set
			{
				locationCodeField = value;
				RaisePropertyChanged("locationCode");
			}
		}

		[XmlAttribute]
		public DeliveryTermCodeType deliveryTerm
		{
			get
			{
				return deliveryTermField;
			}
			set
			{
				deliveryTermField = value;
				RaisePropertyChanged("deliveryTerm");
			}
		}

		[XmlIgnore]
		public bool deliveryTermSpecified
		{
			get
			{
				return deliveryTermFieldSpecified;
			}
			set
			{
				deliveryTermFieldSpecified = value;
				RaisePropertyChanged("deliveryTermSpecified");
			}
		}

		[XmlAttribute(DataType = "date")]
		public DateTime postingDate
		{
			get
			{
				return postingDateField;
			}
			set
			{
				postingDateField = value;
				RaisePropertyChanged("postingDate");
			}
		}

		[XmlIgnore]
		public bool postingDateSpecified
		{
			get
			{
				return postingDateFieldSpecified;
			}
			set
			{
				postingDateFieldSpecified = value;
				RaisePropertyChanged("postingDateSpecified");
			}
		}

		[XmlAttribute]
		public string costCenter
		{
			get
			{
				return costCenterField;
			}
			set
			{
				costCenterField = value;
				RaisePropertyChanged("costCenter");
			}
		}

		[XmlAttribute]
		public string departmentCode
		{
			get
			{
				return departmentCodeField;
			}
			set
			{
				departmentCodeField = value;
				RaisePropertyChanged("departmentCode");
			}
		}

		[XmlAttribute]
		public string generalLedgerAccount
		{
			get
			{
				return generalLedgerAccountField;
			}
			set
			{
				generalLedgerAccountField = value;
				RaisePropertyChanged("generalLedgerAccount");
			}
		}

		[XmlAttribute]
		public string materialCode
		{
			get
			{
				return materialCodeField;
			}
			set
			{
				materialCodeField = value;
				RaisePropertyChanged("materialCode");
			}
		}

		[XmlAttribute]
		public string projectNumber
		{
			get
			{
				return projectNumberField;
			}
			set
			{
				projectNumberField = value;
				RaisePropertyChanged("projectNumber");
			}
		}

		[XmlAttribute]
		public string usage
		{
			get
			{
				return usageField;
			}
			set
			{
				usageField = value;
				RaisePropertyChanged("usage");
			}
		}

		[XmlAttribute]
		public string usageClass
		{
			get
			{
				return usageClassField;
			}
			set
			{
				usageClassField = value;
				RaisePropertyChanged("usageClass");
			}
		}

		[XmlAttribute]
		public string vendorSKU
		{
			get
			{
				return vendorSKUField;
			}
			set
			{
				vendorSKUField = value;
				RaisePropertyChanged("vendorSKU");
			}
		}

		[XmlAttribute]
		public string countryOfOriginISOCode
		{
			get
			{
				return countryOfOriginISOCodeField;
			}
			set
			{
				countryOfOriginISOCodeField = value;
				RaisePropertyChanged("countryOfOriginISOCode");
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string modeOfTransport
		{
			get
			{
				return modeOfTransportField;
			}
			set
			{
				modeOfTransportField = value;
				RaisePropertyChanged("modeOfTransport");
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string natureOfTransaction
		{
			get
			{
				return natureOfTransactionField;
			}
			set
			{
				natureOfTransactionField = value;
				RaisePropertyChanged("natureOfTransaction");
			}
		}

		[XmlAttribute]
		public string intrastatCommodityCode
		{
			get
			{
				return intrastatCommodityCodeField;
			}
			set
			{
				intrastatCommodityCodeField = value;
				RaisePropertyChanged("intrastatCommodityCode");
			}
		}

		[XmlAttribute(DataType = "integer")]
		public string netMassKilograms
		{
			get
			{
				return netMassKilogramsField;
			}
			set
			{
				netMassKilogramsField = value;
				RaisePropertyChanged("netMassKilograms");
			}
		}

		[XmlAttribute]
		public string lineItemId
		{
			get
			{
				return lineItemIdField;
			}
			set
			{
				lineItemIdField = value;
				RaisePropertyChanged("lineItemId");
			}
		}

		[XmlAttribute]
		public bool taxIncludedIndicator
		{
			get
			{
				return taxIncludedIndicatorField;
			}
			set
			{
				taxIncludedIndicatorField = value;
				RaisePropertyChanged("taxIncludedIndicator");
			}
		}

		[XmlIgnore]
		public bool taxIncludedIndicatorSpecified
		{
			get
			{
				return taxIncludedIndicatorFieldSpecified;
			}
			set
			{
				taxIncludedIndicatorFieldSpecified = value;
				RaisePropertyChanged("taxIncludedIndicatorSpecified");
			}
		}

		[XmlAttribute]
		public ProcurementTransactionType transactionType
		{
			get
			{
				return transactionTypeField;
			}
			set
			{
				transactionTypeField = value;
				RaisePropertyChanged("transactionType");
			}
		}

		[XmlIgnore]
		public bool transactionTypeSpecified
		{
			get
			{
				return transactionTypeFieldSpecified;
			}
			set
			{
				transactionTypeFieldSpecified = value;
				RaisePropertyChanged("transactionTypeSpecified");
			}
		}

		[XmlAttribute]
		public SimplificationCodeType simplificationCode
		{
			get
			{
				return simplificationCodeField;
			}
			set
			{
				simplificationCodeField = value;
				RaisePropertyChanged("simplificationCode");
			}
		}

		[XmlIgnore]
		public bool simplificationCodeSpecified
		{
			get
			{
				return simplificationCodeFieldSpecified;
			}
			set
			{
				simplificationCodeFieldSpecified = value;
				RaisePropertyChanged("simplificationCodeSpecified");
			}
		}

		[XmlAttribute(DataType = "date")]
		public DateTime recoverableDate
		{
			get
			{
				return recoverableDateField;
			}
			set
			{
				recoverableDateField = value;
				RaisePropertyChanged("recoverableDate");
			}
		}

		[XmlIgnore]
		public bool recoverableDateSpecified
		{
			get
			{
				return recoverableDateFieldSpecified;
			}
			set
			{
				recoverableDateFieldSpecified = value;
				RaisePropertyChanged("recoverableDateSpecified");
			}
		}

		[XmlAttribute]
		public decimal blockingOverridePercent
		{
			get
			{
				return blockingOverridePercentField;
			}
			set
			{
				blockingOverridePercentField = value;
				RaisePropertyChanged("blockingOverridePercent");
			}
		}

		[XmlIgnore]
		public bool blockingOverridePercentSpecified
		{
			get
			{
				return blockingOverridePercentFieldSpecified;
			}
			set
			{
				blockingOverridePercentFieldSpecified = value;
				RaisePropertyChanged("blockingOverridePercentSpecified");
			}
		}

		[XmlAttribute]
		public decimal partialExemptRecoverableOverridePercent
		{
			get
			{
				return partialExemptRecoverableOverridePercentField;
			}
			set
			{
				partialExemptRecoverableOverridePercentField = value;
				RaisePropertyChanged("partialExemptRecoverableOverridePercent");
			}
		}

		[XmlIgnore]
		public bool partialExemptRecoverableOverridePercentSpecified
		{
			get
			{
				return partialExemptRecoverableOverridePercentFieldSpecified;
			}
			set
			{
				partialExemptRecoverableOverridePercentFieldSpecified = value;
				RaisePropertyChanged("partialExemptRecoverableOverridePercentSpecified");
			}
		}

		[XmlAttribute]
		public PointOfTitleTransferCodeType titleTransfer
		{
			get
			{
				return titleTransferField;
			}
			set
			{
				titleTransferField = value;
				RaisePropertyChanged("titleTransfer");
			}
		}

		[XmlIgnore]
		public bool titleTransferSpecified
		{
			get
			{
				return titleTransferFieldSpecified;
			}
			set
			{
				titleTransferFieldSpecified = value;
				RaisePropertyChanged("titleTransferSpecified");
			}
		}

		[XmlAttribute]
		public ChainTransactionPhaseCodeType chainTransactionPhase
		{
			get
			{
				return chainTransactionPhaseField;
			}
			set
			{
				chainTransactionPhaseField = value;
				RaisePropertyChanged("chainTransactionPhase");
			}
		}

		[XmlIgnore]
		public bool chainTransactionPhaseSpecified
		{
			get
			{
				return chainTransactionPhaseFieldSpecified;
			}
			set
			{
				chainTransactionPhaseFieldSpecified = value;
				RaisePropertyChanged("chainTransactionPhaseSpecified");
			}
		}

		[XmlAttribute]
		public string exportProcedure
		{
			get
			{
				return exportProcedureField;
			}
			set
			{
				exportProcedureField = value;
				RaisePropertyChanged("exportProcedure");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
