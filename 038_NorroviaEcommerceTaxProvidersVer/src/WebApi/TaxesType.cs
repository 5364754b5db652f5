namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TaxesType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private TaxesTypeJurisdiction jurisdictionField;
        
        private decimal calculatedTaxField;
        
        private bool calculatedTaxFieldSpecified;
        
        private decimal effectiveRateField;
        
        private bool effectiveRateFieldSpecified;
        
        private decimal exemptField;
        
        private bool exemptFieldSpecified;
        
        private decimal nonTaxableField;
        
        private bool nonTaxableFieldSpecified;
        
        private decimal taxableField;
        
        private bool taxableFieldSpecified;
        
        private TaxesTypeImposition impositionField;
        
        private TaxesTypeImpositionType impositionTypeField;
        
        private RuleType taxRuleIdField;
        
        private RuleType basisRuleIdField;
        
        private RuleType maxTaxRuleIdField;
        
        private RuleType recoverableRuleIdField;
        
        private TaxesTypeCertificateNumber certificateNumberField;
        
        private decimal recoverableAmountField;
        
        private bool recoverableAmountFieldSpecified;
        
        private decimal recoverablePercentField;
        
        private bool recoverablePercentFieldSpecified;
        
        private decimal blockingRecoverablePercentField;
        
        private bool blockingRecoverablePercentFieldSpecified;
        
        private decimal partialExemptRecoverablePercentField;
        
        private bool partialExemptRecoverablePercentFieldSpecified;
        
        private decimal unrecoverableAmountField;
        
        private bool unrecoverableAmountFieldSpecified;
        
        private TaxesTypeFilingCurrencyAmounts filingCurrencyAmountsField;
        
        private string sellerRegistrationIdField;
        
        private string buyerRegistrationIdField;
        
        private string ownerRegistrationIdField;
        
        private string dispatcherRegistrationIdField;
        
        private string recipientRegistrationIdField;
        
        private string[] invoiceTextCodeField;
        
        private string summaryInvoiceTextField;
        
        private AssistedParametersTypeAssistedParameter[] assistedParametersField;
        
        private TaxResultCodeType taxResultField;
        
        private bool taxResultFieldSpecified;
        
        private TaxingType taxTypeField;
        
        private bool taxTypeFieldSpecified;
        
        private bool maxTaxIndicatorField;
        
        private bool maxTaxIndicatorFieldSpecified;
        
        private TaxingLocationCodeType situsField;
        
        private bool situsFieldSpecified;
        
        private bool notRegisteredIndicatorField;
        
        private bool notRegisteredIndicatorFieldSpecified;
        
        private InputOutputCodeType inputOutputTypeField;
        
        private bool inputOutputTypeFieldSpecified;
        
        private string taxCodeField;
        
        private string vertexTaxCodeField;
        
        private string reasonCodeField;
        
        private string filingCategoryCodeField;
        
        private bool isServiceField;
        
        private bool isServiceFieldSpecified;
        
        private string rateClassificationField;
        
        private TaxCollectedFromPartyType taxCollectedFromPartyField;
        
        private bool taxCollectedFromPartyFieldSpecified;
        
        private TaxStructureCodeType taxStructureField;
        
        private bool taxStructureFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public TaxesTypeJurisdiction Jurisdiction {
            get {
                return this.jurisdictionField;
            }
            set {
                this.jurisdictionField = value;
                this.RaisePropertyChanged("Jurisdiction");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal CalculatedTax {
            get {
                return this.calculatedTaxField;
            }
            set {
                this.calculatedTaxField = value;
                this.RaisePropertyChanged("CalculatedTax");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalculatedTaxSpecified {
            get {
                return this.calculatedTaxFieldSpecified;
            }
            set {
                this.calculatedTaxFieldSpecified = value;
                this.RaisePropertyChanged("CalculatedTaxSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal EffectiveRate {
            get {
                return this.effectiveRateField;
            }
            set {
                this.effectiveRateField = value;
                this.RaisePropertyChanged("EffectiveRate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EffectiveRateSpecified {
            get {
                return this.effectiveRateFieldSpecified;
            }
            set {
                this.effectiveRateFieldSpecified = value;
                this.RaisePropertyChanged("EffectiveRateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal Exempt {
            get {
                return this.exemptField;
            }
            set {
                this.exemptField = value;
                this.RaisePropertyChanged("Exempt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExemptSpecified {
            get {
                return this.exemptFieldSpecified;
            }
            set {
                this.exemptFieldSpecified = value;
                this.RaisePropertyChanged("ExemptSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public decimal NonTaxable {
            get {
                return this.nonTaxableField;
            }
            set {
                this.nonTaxableField = value;
                this.RaisePropertyChanged("NonTaxable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NonTaxableSpecified {
            get {
                return this.nonTaxableFieldSpecified;
            }
            set {
                this.nonTaxableFieldSpecified = value;
                this.RaisePropertyChanged("NonTaxableSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public decimal Taxable {
            get {
                return this.taxableField;
            }
            set {
                this.taxableField = value;
                this.RaisePropertyChanged("Taxable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaxableSpecified {
            get {
                return this.taxableFieldSpecified;
            }
            set {
                this.taxableFieldSpecified = value;
                this.RaisePropertyChanged("TaxableSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public TaxesTypeImposition Imposition {
            get {
                return this.impositionField;
            }
            set {
                this.impositionField = value;
                this.RaisePropertyChanged("Imposition");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public TaxesTypeImpositionType ImpositionType {
            get {
                return this.impositionTypeField;
            }
            set {
                this.impositionTypeField = value;
                this.RaisePropertyChanged("ImpositionType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public RuleType TaxRuleId {
            get {
                return this.taxRuleIdField;
            }
            set {
                this.taxRuleIdField = value;
                this.RaisePropertyChanged("TaxRuleId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public RuleType BasisRuleId {
            get {
                return this.basisRuleIdField;
            }
            set {
                this.basisRuleIdField = value;
                this.RaisePropertyChanged("BasisRuleId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public RuleType MaxTaxRuleId {
            get {
                return this.maxTaxRuleIdField;
            }
            set {
                this.maxTaxRuleIdField = value;
                this.RaisePropertyChanged("MaxTaxRuleId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public RuleType RecoverableRuleId {
            get {
                return this.recoverableRuleIdField;
            }
            set {
                this.recoverableRuleIdField = value;
                this.RaisePropertyChanged("RecoverableRuleId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public TaxesTypeCertificateNumber CertificateNumber {
            get {
                return this.certificateNumberField;
            }
            set {
                this.certificateNumberField = value;
                this.RaisePropertyChanged("CertificateNumber");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public decimal RecoverableAmount {
            get {
                return this.recoverableAmountField;
            }
            set {
                this.recoverableAmountField = value;
                this.RaisePropertyChanged("RecoverableAmount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecoverableAmountSpecified {
            get {
                return this.recoverableAmountFieldSpecified;
            }
            set {
                this.recoverableAmountFieldSpecified = value;
                this.RaisePropertyChanged("RecoverableAmountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public decimal RecoverablePercent {
            get {
                return this.recoverablePercentField;
            }
            set {
                this.recoverablePercentField = value;
                this.RaisePropertyChanged("RecoverablePercent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecoverablePercentSpecified {
            get {
                return this.recoverablePercentFieldSpecified;
            }
            set {
                this.recoverablePercentFieldSpecified = value;
                this.RaisePropertyChanged("RecoverablePercentSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public decimal BlockingRecoverablePercent {
            get {
                return this.blockingRecoverablePercentField;
            }
            set {
                this.blockingRecoverablePercentField = value;
                this.RaisePropertyChanged("BlockingRecoverablePercent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BlockingRecoverablePercentSpecified {
            get {
                return this.blockingRecoverablePercentFieldSpecified;
            }
            set {
                this.blockingRecoverablePercentFieldSpecified = value;
                this.RaisePropertyChanged("BlockingRecoverablePercentSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public decimal PartialExemptRecoverablePercent {
            get {
                return this.partialExemptRecoverablePercentField;
            }
            set {
                this.partialExemptRecoverablePercentField = value;
                this.RaisePropertyChanged("PartialExemptRecoverablePercent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PartialExemptRecoverablePercentSpecified {
            get {
                return this.partialExemptRecoverablePercentFieldSpecified;
            }
            set {
                this.partialExemptRecoverablePercentFieldSpecified = value;
                this.RaisePropertyChanged("PartialExemptRecoverablePercentSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public decimal UnrecoverableAmount {
            get {
                return this.unrecoverableAmountField;
            }
            set {
                this.unrecoverableAmountField = value;
                this.RaisePropertyChanged("UnrecoverableAmount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnrecoverableAmountSpecified {
            get {
                return this.unrecoverableAmountFieldSpecified;
            }
            set {
                this.unrecoverableAmountFieldSpecified = value;
                this.RaisePropertyChanged("UnrecoverableAmountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public TaxesTypeFilingCurrencyAmounts FilingCurrencyAmounts {
            get {
                return this.filingCurrencyAmountsField;
            }
            set {
                this.filingCurrencyAmountsField = value;
                this.RaisePropertyChanged("FilingCurrencyAmounts");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public string SellerRegistrationId {
            get {
                return this.sellerRegistrationIdField;
            }
            set {
                this.sellerRegistrationIdField = value;
                this.RaisePropertyChanged("SellerRegistrationId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string BuyerRegistrationId {
            get {
                return this.buyerRegistrationIdField;
            }
            set {
                this.buyerRegistrationIdField = value;
                this.RaisePropertyChanged("BuyerRegistrationId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string OwnerRegistrationId {
            get {
                return this.ownerRegistrationIdField;
            }
            set {
                this.ownerRegistrationIdField = value;
                this.RaisePropertyChanged("OwnerRegistrationId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string DispatcherRegistrationId {
            get {
                return this.dispatcherRegistrationIdField;
            }
            set {
                this.dispatcherRegistrationIdField = value;
                this.RaisePropertyChanged("DispatcherRegistrationId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string RecipientRegistrationId {
            get {
                return this.recipientRegistrationIdField;
            }
            set {
                this.recipientRegistrationIdField = value;
                this.RaisePropertyChanged("RecipientRegistrationId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("InvoiceTextCode", DataType="integer", Order=24)]
        public string[] InvoiceTextCode {
            get {
                return this.invoiceTextCodeField;
            }
            set {
                this.invoiceTextCodeField = value;
                this.RaisePropertyChanged("InvoiceTextCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public string SummaryInvoiceText {
            get {
                return this.summaryInvoiceTextField;
            }
            set {
                this.summaryInvoiceTextField = value;
                this.RaisePropertyChanged("SummaryInvoiceText");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=26)]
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxResultCodeType taxResult {
            get {
                return this.taxResultField;
            }
            set {
                this.taxResultField = value;
                this.RaisePropertyChanged("taxResult");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxResultSpecified {
            get {
                return this.taxResultFieldSpecified;
            }
            set {
                this.taxResultFieldSpecified = value;
                this.RaisePropertyChanged("taxResultSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxingType taxType {
            get {
                return this.taxTypeField;
            }
            set {
                this.taxTypeField = value;
                this.RaisePropertyChanged("taxType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxTypeSpecified {
            get {
                return this.taxTypeFieldSpecified;
            }
            set {
                this.taxTypeFieldSpecified = value;
                this.RaisePropertyChanged("taxTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool maxTaxIndicator {
            get {
                return this.maxTaxIndicatorField;
            }
            set {
                this.maxTaxIndicatorField = value;
                this.RaisePropertyChanged("maxTaxIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maxTaxIndicatorSpecified {
            get {
                return this.maxTaxIndicatorFieldSpecified;
            }
            set {
                this.maxTaxIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("maxTaxIndicatorSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxingLocationCodeType situs {
            get {
                return this.situsField;
            }
            set {
                this.situsField = value;
                this.RaisePropertyChanged("situs");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool situsSpecified {
            get {
                return this.situsFieldSpecified;
            }
            set {
                this.situsFieldSpecified = value;
                this.RaisePropertyChanged("situsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool notRegisteredIndicator {
            get {
                return this.notRegisteredIndicatorField;
            }
            set {
                this.notRegisteredIndicatorField = value;
                this.RaisePropertyChanged("notRegisteredIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool notRegisteredIndicatorSpecified {
            get {
                return this.notRegisteredIndicatorFieldSpecified;
            }
            set {
                this.notRegisteredIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("notRegisteredIndicatorSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public InputOutputCodeType inputOutputType {
            get {
                return this.inputOutputTypeField;
            }
            set {
                this.inputOutputTypeField = value;
                this.RaisePropertyChanged("inputOutputType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool inputOutputTypeSpecified {
            get {
                return this.inputOutputTypeFieldSpecified;
            }
            set {
                this.inputOutputTypeFieldSpecified = value;
                this.RaisePropertyChanged("inputOutputTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string taxCode {
            get {
                return this.taxCodeField;
            }
            set {
                this.taxCodeField = value;
                this.RaisePropertyChanged("taxCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string vertexTaxCode {
            get {
                return this.vertexTaxCodeField;
            }
            set {
                this.vertexTaxCodeField = value;
                this.RaisePropertyChanged("vertexTaxCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string reasonCode {
            get {
                return this.reasonCodeField;
            }
            set {
                this.reasonCodeField = value;
                this.RaisePropertyChanged("reasonCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string filingCategoryCode {
            get {
                return this.filingCategoryCodeField;
            }
            set {
                this.filingCategoryCodeField = value;
                this.RaisePropertyChanged("filingCategoryCode");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool isService {
            get {
                return this.isServiceField;
            }
            set {
                this.isServiceField = value;
                this.RaisePropertyChanged("isService");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool isServiceSpecified {
            get {
                return this.isServiceFieldSpecified;
            }
            set {
                this.isServiceFieldSpecified = value;
                this.RaisePropertyChanged("isServiceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string rateClassification {
            get {
                return this.rateClassificationField;
            }
            set {
                this.rateClassificationField = value;
                this.RaisePropertyChanged("rateClassification");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxCollectedFromPartyType taxCollectedFromParty {
            get {
                return this.taxCollectedFromPartyField;
            }
            set {
                this.taxCollectedFromPartyField = value;
                this.RaisePropertyChanged("taxCollectedFromParty");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxCollectedFromPartySpecified {
            get {
                return this.taxCollectedFromPartyFieldSpecified;
            }
            set {
                this.taxCollectedFromPartyFieldSpecified = value;
                this.RaisePropertyChanged("taxCollectedFromPartySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxStructureCodeType taxStructure {
            get {
                return this.taxStructureField;
            }
            set {
                this.taxStructureField = value;
                this.RaisePropertyChanged("taxStructure");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool taxStructureSpecified {
            get {
                return this.taxStructureFieldSpecified;
            }
            set {
                this.taxStructureFieldSpecified = value;
                this.RaisePropertyChanged("taxStructureSpecified");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TaxesTypeJurisdiction : JurisdictionType {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TaxesTypeImposition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool userDefinedField;
        
        private bool userDefinedFieldSpecified;
        
        private string impositionIdField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool userDefined {
            get {
                return this.userDefinedField;
            }
            set {
                this.userDefinedField = value;
                this.RaisePropertyChanged("userDefined");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userDefinedSpecified {
            get {
                return this.userDefinedFieldSpecified;
            }
            set {
                this.userDefinedFieldSpecified = value;
                this.RaisePropertyChanged("userDefinedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string impositionId {
            get {
                return this.impositionIdField;
            }
            set {
                this.impositionIdField = value;
                this.RaisePropertyChanged("impositionId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TaxesTypeImpositionType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool userDefinedField;
        
        private bool userDefinedFieldSpecified;
        
        private string impositionTypeIdField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool userDefined {
            get {
                return this.userDefinedField;
            }
            set {
                this.userDefinedField = value;
                this.RaisePropertyChanged("userDefined");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userDefinedSpecified {
            get {
                return this.userDefinedFieldSpecified;
            }
            set {
                this.userDefinedFieldSpecified = value;
                this.RaisePropertyChanged("userDefinedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
        public string impositionTypeId {
            get {
                return this.impositionTypeIdField;
            }
            set {
                this.impositionTypeIdField = value;
                this.RaisePropertyChanged("impositionTypeId");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class RuleType : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool userDefinedField;
        
        private bool userDefinedFieldSpecified;
        
        private bool salesTaxHolidayIndicatorField;
        
        private bool salesTaxHolidayIndicatorFieldSpecified;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool userDefined {
            get {
                return this.userDefinedField;
            }
            set {
                this.userDefinedField = value;
                this.RaisePropertyChanged("userDefined");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool userDefinedSpecified {
            get {
                return this.userDefinedFieldSpecified;
            }
            set {
                this.userDefinedFieldSpecified = value;
                this.RaisePropertyChanged("userDefinedSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool salesTaxHolidayIndicator {
            get {
                return this.salesTaxHolidayIndicatorField;
            }
            set {
                this.salesTaxHolidayIndicatorField = value;
                this.RaisePropertyChanged("salesTaxHolidayIndicator");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool salesTaxHolidayIndicatorSpecified {
            get {
                return this.salesTaxHolidayIndicatorFieldSpecified;
            }
            set {
                this.salesTaxHolidayIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("salesTaxHolidayIndicatorSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute(DataType="positiveInteger")]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class TaxesTypeCertificateNumber : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string certificateTypeField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string certificateType {
            get {
                return this.certificateTypeField;
            }
            set {
                this.certificateTypeField = value;
                this.RaisePropertyChanged("certificateType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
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
