using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TaxesTypeFilingCurrencyAmounts : object, System.ComponentModel.INotifyPropertyChanged {
        
        private CurrencyConversion currencyConversionField;
        private decimal filingCalculatedTaxField;
        private bool filingCalculatedTaxFieldSpecified;
        private decimal filingExemptField;
        private bool filingExemptFieldSpecified;
        private decimal filingNonTaxableField;
        private bool filingNonTaxableFieldSpecified;
        private decimal filingTaxableField;
        private bool filingTaxableFieldSpecified;
        private decimal filingRecoverableAmountField;
        private bool filingRecoverableAmountFieldSpecified;
        private decimal filingUnrecoverableAmountField;
        private bool filingUnrecoverableAmountFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CurrencyConversion CurrencyConversion {
            get {
                return this.currencyConversionField;
            }
            set {
                this.currencyConversionField = value;
                this.RaisePropertyChanged("CurrencyConversion");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal FilingCalculatedTax {
            get {
                return this.filingCalculatedTaxField;
            }
            set {
                this.filingCalculatedTaxField = value;
                this.RaisePropertyChanged("FilingCalculatedTax");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingCalculatedTaxSpecified {
            get {
                return this.filingCalculatedTaxFieldSpecified;
            }
            set {
                this.filingCalculatedTaxFieldSpecified = value;
                this.RaisePropertyChanged("FilingCalculatedTaxSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal FilingExempt {
            get {
                return this.filingExemptField;
            }
            set {
                this.filingExemptField = value;
                this.RaisePropertyChanged("FilingExempt");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingExemptSpecified {
            get {
                return this.filingExemptFieldSpecified;
            }
            set {
                this.filingExemptFieldSpecified = value;
                this.RaisePropertyChanged("FilingExemptSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal FilingNonTaxable {
            get {
                return this.filingNonTaxableField;
            }
            set {
                this.filingNonTaxableField = value;
                this.RaisePropertyChanged("FilingNonTaxable");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingNonTaxableSpecified {
            get {
                return this.filingNonTaxableFieldSpecified;
            }
            set {
                this.filingNonTaxableFieldSpecified = value;
                this.RaisePropertyChanged("FilingNonTaxableSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public decimal FilingTaxable {
            get {
                return this.filingTaxableField;
            }
            set {
                this.filingTaxableField = value;
                this.RaisePropertyChanged("FilingTaxable");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingTaxableSpecified {
            get {
                return this.filingTaxableFieldSpecified;
            }
            set {
                this.filingTaxableFieldSpecified = value;
                this.RaisePropertyChanged("FilingTaxableSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public decimal FilingRecoverableAmount {
            get {
                return this.filingRecoverableAmountField;
            }
            set {
                this.filingRecoverableAmountField = value;
                this.RaisePropertyChanged("FilingRecoverableAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingRecoverableAmountSpecified {
            get {
                return this.filingRecoverableAmountFieldSpecified;
            }
            set {
                this.filingRecoverableAmountFieldSpecified = value;
                this.RaisePropertyChanged("FilingRecoverableAmountSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public decimal FilingUnrecoverableAmount {
            get {
                return this.filingUnrecoverableAmountField;
            }
            set {
                this.filingUnrecoverableAmountField = value;
                this.RaisePropertyChanged("FilingUnrecoverableAmount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FilingUnrecoverableAmountSpecified {
            get {
                return this.filingUnrecoverableAmountFieldSpecified;
            }
            set {
                this.filingUnrecoverableAmountFieldSpecified = value;
                this.RaisePropertyChanged("FilingUnrecoverableAmountSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler pc = this.PropertyChanged;
            if ((pc != null)) {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class AssistedParametersTypeAssistedParameter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string paramNameField;
        private AssistedParametersTypeAssistedParameterPhase phaseField;
        private string ruleNameField;
        private string originalValueField;
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string paramName {
            get {
                return this.paramNameField;
            }
            set {
                this.paramNameField = value;
                this.RaisePropertyChanged("paramName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AssistedParametersTypeAssistedParameterPhase phase {
            get {
                return this.phaseField;
            }
            set {
                this.phaseField = value;
                this.RaisePropertyChanged("phase");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ruleName {
            get {
                return this.ruleNameField;
            }
            set {
                this.ruleNameField = value;
                this.RaisePropertyChanged("ruleName");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string originalValue {
            get {
                return this.originalValueField;
            }
            set {
                this.originalValueField = value;
                this.RaisePropertyChanged("originalValue");
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler pc = this.PropertyChanged;
            if ((pc != null)) {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FlexibleFields : object, System.ComponentModel.INotifyPropertyChanged {
        
        private FlexibleFieldsFlexibleCodeField[] flexibleCodeFieldField;
        private FlexibleFieldsFlexibleNumericField[] flexibleNumericFieldField;
        private FlexibleFieldsFlexibleDateField[] flexibleDateFieldField;
        
        [System.Xml.Serialization.XmlElementAttribute("FlexibleCodeField", Order=0)]
        public FlexibleFieldsFlexibleCodeField[] FlexibleCodeField {
            get {
                return this.flexibleCodeFieldField;
            }
            set {
                this.flexibleCodeFieldField = value;
                this.RaisePropertyChanged("FlexibleCodeField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FlexibleNumericField", Order=1)]
        public FlexibleFieldsFlexibleNumericField[] FlexibleNumericField {
            get {
                return this.flexibleNumericFieldField;
            }
            set {
                this.flexibleNumericFieldField = value;
                this.RaisePropertyChanged("FlexibleNumericField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FlexibleDateField", Order=2)]
        public FlexibleFieldsFlexibleDateField[] FlexibleDateField {
            get {
                return this.flexibleDateFieldField;
            }
            set {
                this.flexibleDateFieldField = value;
                this.RaisePropertyChanged("FlexibleDateField");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler pc = this.PropertyChanged;
            if ((pc != null)) {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class FlexibleFieldsFlexibleDateField : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string fieldIdField;
        private System.DateTime valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string fieldId {
            get {
                return this.fieldIdField;
            }
            set {
                this.fieldIdField = value;
                this.RaisePropertyChanged("fieldId");
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute(DataType="date")]
        public System.DateTime Value {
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
            System.ComponentModel.PropertyChangedEventHandler pc = this.PropertyChanged;
            if ((pc != null)) {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlType(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReturnsFields : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ReturnsFieldsReturnsCodeField[] returnsCodeFieldField;
        private ReturnsFieldsReturnsNumericField[] returnsNumericFieldField;
        private ReturnsFieldsReturnsDateField[] returnsDateFieldField;
        private ReturnsFieldsReturnsIndicatorField[] returnsIndicatorFieldField;
        
        [System.Xml.Serialization.XmlElementAttribute("ReturnsCodeField", Order=0)]
        public ReturnsFieldsReturnsCodeField[] ReturnsCodeField {
            get {
                return this.returnsCodeFieldField;
            }
            set {
                this.returnsCodeFieldField = value;
                this.RaisePropertyChanged("ReturnsCodeField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReturnsNumericField", Order=1)]
        public ReturnsFieldsReturnsNumericField[] ReturnsNumericField {
            get {
                return this.returnsNumericFieldField;
            }
            set {
                this.returnsNumericFieldField = value;
                this.RaisePropertyChanged("ReturnsNumericField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReturnsDateField", Order=2)]
        public ReturnsFieldsReturnsDateField[] ReturnsDateField {
            get {
                return this.returnsDateFieldField;
            }
            set {
                this.returnsDateFieldField = value;
                this.RaisePropertyChanged("ReturnsDateField");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReturnsIndicatorField", Order=3)]
        public ReturnsFieldsReturnsIndicatorField[] ReturnsIndicatorField {
            get {
                return this.returnsIndicatorFieldField;
            }
            set {
                this.returnsIndicatorFieldField = value;
                this.RaisePropertyChanged("ReturnsIndicatorField");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler pc = this.PropertyChanged;
            if ((pc != null)) {
                pc(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
