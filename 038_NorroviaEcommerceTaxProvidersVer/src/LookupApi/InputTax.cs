namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.LookupApi {
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    public class InputTax : object, System.ComponentModel.INotifyPropertyChanged {
        
        private InputTaxTaxingJurisdictionLocation taxingJurisdictionLocationField;
        
        private decimal inputAmountField;
        
        private decimal invoiceTaxRateField;
        
        private bool invoiceTaxRateFieldSpecified;
        
        private decimal blockingOverridePercentField;
        
        private bool blockingOverridePercentFieldSpecified;
        
        private decimal partialExemptRecoverableOverridePercentField;
        
        private bool partialExemptRecoverableOverridePercentFieldSpecified;
        
        private bool isImportField;

        public InputTax()
        {
            this.isImportField = false;
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public InputTaxTaxingJurisdictionLocation TaxingJurisdictionLocation {
            get {
                return this.taxingJurisdictionLocationField;
            }
            set {
                this.taxingJurisdictionLocationField = value;
                this.RaisePropertyChanged("TaxingJurisdictionLocation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public decimal InputAmount {
            get {
                return this.inputAmountField;
            }
            set {
                this.inputAmountField = value;
                this.RaisePropertyChanged("InputAmount");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public decimal InvoiceTaxRate {
            get {
                return this.invoiceTaxRateField;
            }
            set {
                this.invoiceTaxRateField = value;
                this.RaisePropertyChanged("InvoiceTaxRate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InvoiceTaxRateSpecified {
            get {
                return this.invoiceTaxRateFieldSpecified;
            }
            set {
                this.invoiceTaxRateFieldSpecified = value;
                this.RaisePropertyChanged("InvoiceTaxRateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public decimal BlockingOverridePercent {
            get {
                return this.blockingOverridePercentField;
            }
            set {
                this.blockingOverridePercentField = value;
                this.RaisePropertyChanged("BlockingOverridePercent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BlockingOverridePercentSpecified {
            get {
                return this.blockingOverridePercentFieldSpecified;
            }
            set {
                this.blockingOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("BlockingOverridePercentSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public decimal PartialExemptRecoverableOverridePercent {
            get {
                return this.partialExemptRecoverableOverridePercentField;
            }
            set {
                this.partialExemptRecoverableOverridePercentField = value;
                this.RaisePropertyChanged("PartialExemptRecoverableOverridePercent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PartialExemptRecoverableOverridePercentSpecified {
            get {
                return this.partialExemptRecoverableOverridePercentFieldSpecified;
            }
            set {
                this.partialExemptRecoverableOverridePercentFieldSpecified = value;
                this.RaisePropertyChanged("PartialExemptRecoverableOverridePercentSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool isImport {
            get {
                return this.isImportField;
            }
            set {
                this.isImportField = value;
                this.RaisePropertyChanged("isImport");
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
    public class InputTaxTaxingJurisdictionLocation : TaxingJurisdictionLocationType {
    }
}
