#pragma warning disable 1591

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider.WebApi {
    /// <summary>
    /// Request with a buyer (ERSBuyerType), a vendor (ERSVendorType) and LineItemEPTIType lines. It
    /// is the only one of the three with transactionType, simplificationCode and
    /// calculateSelfAccrualIndicator. Its children are written at Order 0 to 8: the two currencies,
    /// buyer, vendor, the four override and selection elements, then the line items. Once any
    /// element member carries an Order, XmlSerializer requires one on every element member, so a
    /// new element property needs its own unused Order value. DebuggerStepThrough makes the
    /// debugger step over these accessors.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    public class ERSRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private ERSBuyerType buyerField;
        
        private ERSVendorType vendorField;
        
        private TaxOverride taxOverrideField;
        
        private ImpositionToProcess[] impositionToProcessField;
        
        private JurisdictionOverride[] jurisdictionOverrideField;
        
        private SitusOverride situsOverrideField;
        
        private LineItemEPTIType[] lineItemField;
        
        private string documentNumberField;
        
        private string documentTypeField;
        
        private string billingTypeField;
        
        private string orderTypeField;
        
        /// <summary>
        /// The date and the flag below it work as a pair: postingDate reaches the XML only while
        /// postingDateFieldSpecified is true, whatever date is stored.
        /// </summary>
        private System.DateTime postingDateField;

        private bool postingDateFieldSpecified;
        
        private string locationCodeField;
        
        private bool returnAssistedParametersIndicatorField;

        private bool returnAssistedParametersIndicatorFieldSpecified;
        
        private bool returnGeneratedLineItemsIndicatorField;

        private bool returnGeneratedLineItemsIndicatorFieldSpecified;
        
        private DeliveryTermCodeType deliveryTermField;

        private bool deliveryTermFieldSpecified;
        
        /// <summary>
        /// Has no Specified partner, so this date is part of every serialized request, even if it
        /// was never assigned.
        /// </summary>
        private System.DateTime documentDateField;
        
        private string transactionIdField;
        
        /// <summary>
        /// Holds the enum's zero value until set and, lacking a Specified flag, is written on every
        /// serialization.
        /// </summary>
        private ProcurementTransactionType transactionTypeField;
        
        private SimplificationCodeType simplificationCodeField;

        private bool simplificationCodeFieldSpecified;
        
        private System.DateTime recoverableDateField;

        private bool recoverableDateFieldSpecified;
        
        private bool calculateSelfAccrualIndicatorField;

        private bool calculateSelfAccrualIndicatorFieldSpecified;
        
        /// <summary>
        /// Has no Specified flag; whether it is written is decided by the constructor and the
        /// DefaultValue(true) on postToJournal.
        /// </summary>
        private bool postToJournalField;
        
        private bool roundAtLineLevelField;

        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;

        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;

        /// <summary>
        /// Starts postToJournal at true to match its DefaultValue(true). XmlSerializer builds the
        /// object through this constructor and leaves absent attributes untouched on read, so a
        /// document without postToJournal comes back true rather than the bool default false.
        /// </summary>
        public ERSRequestType() {
            this.postToJournalField = true;
        }

        /// <summary>
        /// First child element. A null Currency is left out of the output rather than written as an
        /// empty element, because the element is not marked nullable.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CurrencyType Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }

        /// <summary>
        /// A second currency element that sits directly after Currency; it follows the same
        /// null-means-omitted rule.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public CurrencyType OriginalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
                this.RaisePropertyChanged("OriginalCurrency");
            }
        }

        /// <summary>
        /// Typed as ERSBuyerType. The buyer-input request further down uses BuyerType for its
        /// Buyer, so buyers are built differently for the two requests.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ERSBuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }

        /// <summary>
        /// Typed as ERSVendorType, in contrast to the VendorType used by the buyer-input request;
        /// it is written right after Buyer at Order 3.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public ERSVendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }

        [global::System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        /// <summary>
        /// Naming the element on an array property flattens it: each entry becomes its own
        /// ImpositionToProcess element directly inside the request, with no wrapping list element.
        /// A null array writes none.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=5)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        /// <summary>
        /// Flattened like ImpositionToProcess: one JurisdictionOverride element per entry, in array
        /// order, between the imposition entries and SitusOverride.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=6)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        /// <summary>
        /// Last child element at Order 8. Each LineItemEPTIType entry is written as a repeated
        /// LineItem element, in array order, after every other child.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("LineItem", Order=8)]
        public LineItemEPTIType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <summary>
        /// String attributes need no Specified flag: XmlSerializer omits the attribute while the
        /// string is null.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
                this.RaisePropertyChanged("documentNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
                this.RaisePropertyChanged("documentType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string billingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
                this.RaisePropertyChanged("billingType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string orderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
                this.RaisePropertyChanged("orderType");
            }
        }
        
        /// <summary>
        /// DataType="date" writes only the calendar day, so any time of day is lost on output. A
        /// value read back from XML is at midnight.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime postingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
                this.RaisePropertyChanged("postingDate");
            }
        }

        /// <summary>
        /// XmlIgnore keeps this flag itself out of the XML. XmlSerializer checks it before writing
        /// postingDate and sets it to true when a document it reads contains that attribute. For
        /// example, assigning postingDate but leaving this false produces no postingDate attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool postingDateSpecified {
            get {
                return this.postingDateFieldSpecified;
            }
            set {
                this.postingDateFieldSpecified = value;
                this.RaisePropertyChanged("postingDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string locationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
                this.RaisePropertyChanged("locationCode");
            }
        }
        
        /// <summary>
        /// With its Specified flag this bool has three states: absent, "true" or "false". For
        /// example, Specified true with value false writes
        /// returnAssistedParametersIndicator="false", while Specified false omits even a true
        /// value.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnAssistedParametersIndicator {
            get {
                return this.returnAssistedParametersIndicatorField;
            }
            set {
                this.returnAssistedParametersIndicatorField = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnAssistedParametersIndicatorSpecified {
            get {
                return this.returnAssistedParametersIndicatorFieldSpecified;
            }
            set {
                this.returnAssistedParametersIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Same three-state pattern as returnAssistedParametersIndicator; nothing is written unless
        /// returnGeneratedLineItemsIndicatorSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnGeneratedLineItemsIndicator {
            get {
                return this.returnGeneratedLineItemsIndicatorField;
            }
            set {
                this.returnGeneratedLineItemsIndicatorField = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnGeneratedLineItemsIndicatorSpecified {
            get {
                return this.returnGeneratedLineItemsIndicatorFieldSpecified;
            }
            set {
                this.returnGeneratedLineItemsIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Written by its XML enum name only while deliveryTermSpecified is true. The zero value an
        /// unset field holds is therefore never sent unless the flag is raised.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public DeliveryTermCodeType deliveryTerm {
            get {
                return this.deliveryTermField;
            }
            set {
                this.deliveryTermField = value;
                this.RaisePropertyChanged("deliveryTerm");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deliveryTermSpecified {
            get {
                return this.deliveryTermFieldSpecified;
            }
            set {
                this.deliveryTermFieldSpecified = value;
                this.RaisePropertyChanged("deliveryTermSpecified");
            }
        }
        
        /// <summary>
        /// Date-only like postingDate but with no Specified partner. An unassigned value is
        /// DateTime.MinValue, which is written as that minimum day.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime documentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
                this.RaisePropertyChanged("documentDate");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                this.transactionIdField = value;
                this.RaisePropertyChanged("transactionId");
            }
        }
        
        /// <summary>
        /// ProcurementTransactionType attribute with no Specified flag, so some value, at least the
        /// enum's zero value, is always emitted.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public ProcurementTransactionType transactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
                this.RaisePropertyChanged("transactionType");
            }
        }
        
        /// <summary>
        /// Optional enum attribute: it is sent only when simplificationCodeSpecified is set.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public SimplificationCodeType simplificationCode {
            get {
                return this.simplificationCodeField;
            }
            set {
                this.simplificationCodeField = value;
                this.RaisePropertyChanged("simplificationCode");
            }
        }

        /// <summary>
        /// XmlSerializer sets this to true when a read document carries simplificationCode;
        /// otherwise it stays false.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool simplificationCodeSpecified {
            get {
                return this.simplificationCodeFieldSpecified;
            }
            set {
                this.simplificationCodeFieldSpecified = value;
                this.RaisePropertyChanged("simplificationCodeSpecified");
            }
        }
        
        /// <summary>
        /// Date-only and gated by recoverableDateSpecified. The buyer-input request has the same
        /// pair; the inventory-removal request has neither.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime recoverableDate {
            get {
                return this.recoverableDateField;
            }
            set {
                this.recoverableDateField = value;
                this.RaisePropertyChanged("recoverableDate");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recoverableDateSpecified {
            get {
                return this.recoverableDateFieldSpecified;
            }
            set {
                this.recoverableDateFieldSpecified = value;
                this.RaisePropertyChanged("recoverableDateSpecified");
            }
        }
        
        /// <summary>
        /// Optional bool: it is written only while calculateSelfAccrualIndicatorSpecified is true.
        /// Of the three requests, only this one has it.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool calculateSelfAccrualIndicator {
            get {
                return this.calculateSelfAccrualIndicatorField;
            }
            set {
                this.calculateSelfAccrualIndicatorField = value;
                this.RaisePropertyChanged("calculateSelfAccrualIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool calculateSelfAccrualIndicatorSpecified {
            get {
                return this.calculateSelfAccrualIndicatorFieldSpecified;
            }
            set {
                this.calculateSelfAccrualIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("calculateSelfAccrualIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// DefaultValue(true) makes XmlSerializer skip the attribute whenever the value equals
        /// true. A new request therefore writes nothing; setting false writes
        /// postToJournal="false"; setting it back to true omits it again.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(true)]
        public bool postToJournal {
            get {
                return this.postToJournalField;
            }
            set {
                this.postToJournalField = value;
                this.RaisePropertyChanged("postToJournal");
            }
        }
        
        /// <summary>
        /// Optional bool gated by roundAtLineLevelSpecified, like the other indicator attributes.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool roundAtLineLevel {
            get {
                return this.roundAtLineLevelField;
            }
            set {
                this.roundAtLineLevelField = value;
                this.RaisePropertyChanged("roundAtLineLevel");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool roundAtLineLevelSpecified {
            get {
                return this.roundAtLineLevelFieldSpecified;
            }
            set {
                this.roundAtLineLevelFieldSpecified = value;
                this.RaisePropertyChanged("roundAtLineLevelSpecified");
            }
        }
        
        /// <summary>
        /// Date-only attribute that is written only when paymentDateSpecified is true. As with
        /// every date here, the time of day is dropped.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
                this.RaisePropertyChanged("paymentDateSpecified");
            }
        }
        
        /// <summary>
        /// Last attribute declared. Attribute order carries no meaning in XML, so its position here
        /// affects nothing that is read back.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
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
    
    /// <summary>
    /// Request with an Owner (OwnerType) in place of a buyer and vendor, and LineItemIRMIType
    /// lines. With one party element instead of two, each later element sits one Order slot lower
    /// than in ERSRequestType: TaxOverride at 3, the override and selection elements at 4 to 6, and
    /// LineItem at 7. It has no transactionType, simplificationCode, recoverableDate or
    /// calculateSelfAccrualIndicator attributes.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    public class InventoryRemovalRequestType : TaxTransactionRequestType {
        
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
        
        /// <summary>
        /// Paired with the flag below; the date is sent only while that flag is true.
        /// </summary>
        private System.DateTime postingDateField;

        private bool postingDateFieldSpecified;
        
        private string locationCodeField;
        
        private bool returnAssistedParametersIndicatorField;

        private bool returnAssistedParametersIndicatorFieldSpecified;
        
        private bool returnGeneratedLineItemsIndicatorField;

        private bool returnGeneratedLineItemsIndicatorFieldSpecified;
        
        private DeliveryTermCodeType deliveryTermField;

        private bool deliveryTermFieldSpecified;
        
        /// <summary>
        /// No Specified partner, so documentDate is always serialized for this request.
        /// </summary>
        private System.DateTime documentDateField;
        
        private string transactionIdField;
        
        /// <summary>
        /// Carries no Specified flag; the constructor and DefaultValue(true) together control
        /// whether it is written.
        /// </summary>
        private bool postToJournalField;
        
        private bool roundAtLineLevelField;

        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;

        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;

        /// <summary>
        /// Sets postToJournal true so that an untouched request and a read document without the
        /// attribute both match its DefaultValue(true) and yield true.
        /// </summary>
        public InventoryRemovalRequestType() {
            this.postToJournalField = true;
        }
        
        /// <summary>
        /// Child element at Order 0; a null value is omitted from the output.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CurrencyType Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public CurrencyType OriginalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
                this.RaisePropertyChanged("OriginalCurrency");
            }
        }
        
        /// <summary>
        /// The only party element of this request, at Order 2. Left null, it is simply absent from
        /// the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public OwnerType Owner {
            get {
                return this.ownerField;
            }
            set {
                this.ownerField = value;
                this.RaisePropertyChanged("Owner");
            }
        }
        
        /// <summary>
        /// Order 3 here, one lower than in ERSRequestType, because there is a single party element
        /// before it.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public TaxOverride TaxOverride {
            get {
                return this.taxOverrideField;
            }
            set {
                this.taxOverrideField = value;
                this.RaisePropertyChanged("TaxOverride");
            }
        }
        
        /// <summary>
        /// Flattened array: each entry is written as a separate ImpositionToProcess element with no
        /// wrapper, and a null array writes none.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("ImpositionToProcess", Order=4)]
        public ImpositionToProcess[] ImpositionToProcess {
            get {
                return this.impositionToProcessField;
            }
            set {
                this.impositionToProcessField = value;
                this.RaisePropertyChanged("ImpositionToProcess");
            }
        }
        
        /// <summary>
        /// Flattened array at Order 5; its entries appear in array order.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("JurisdictionOverride", Order=5)]
        public JurisdictionOverride[] JurisdictionOverride {
            get {
                return this.jurisdictionOverrideField;
            }
            set {
                this.jurisdictionOverrideField = value;
                this.RaisePropertyChanged("JurisdictionOverride");
            }
        }
        
        /// <summary>
        /// Single optional element at Order 6; a null value is left out.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public SitusOverride SitusOverride {
            get {
                return this.situsOverrideField;
            }
            set {
                this.situsOverrideField = value;
                this.RaisePropertyChanged("SitusOverride");
            }
        }
        
        /// <summary>
        /// Final child element at Order 7. Each LineItemIRMIType becomes its own LineItem element
        /// after all other children.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("LineItem", Order=7)]
        public LineItemIRMIType[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <summary>
        /// Null strings are omitted as attributes, so string attributes need no Specified flag.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
                this.RaisePropertyChanged("documentNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
                this.RaisePropertyChanged("documentType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string billingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
                this.RaisePropertyChanged("billingType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string orderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
                this.RaisePropertyChanged("orderType");
            }
        }
        
        /// <summary>
        /// Written as a calendar day only; a time component is discarded on output.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime postingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
                this.RaisePropertyChanged("postingDate");
            }
        }

        /// <summary>
        /// Kept out of the XML by XmlIgnore. It must be set true for postingDate to be sent, and
        /// XmlSerializer raises it when reading a document that has the attribute.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool postingDateSpecified {
            get {
                return this.postingDateFieldSpecified;
            }
            set {
                this.postingDateFieldSpecified = value;
                this.RaisePropertyChanged("postingDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string locationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
                this.RaisePropertyChanged("locationCode");
            }
        }
        
        /// <summary>
        /// A false value is only written when returnAssistedParametersIndicatorSpecified is true;
        /// with the flag false, neither value appears.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnAssistedParametersIndicator {
            get {
                return this.returnAssistedParametersIndicatorField;
            }
            set {
                this.returnAssistedParametersIndicatorField = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnAssistedParametersIndicatorSpecified {
            get {
                return this.returnAssistedParametersIndicatorFieldSpecified;
            }
            set {
                this.returnAssistedParametersIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Follows the same flag-gated pattern; returnGeneratedLineItemsIndicatorSpecified decides
        /// whether the attribute exists at all.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnGeneratedLineItemsIndicator {
            get {
                return this.returnGeneratedLineItemsIndicatorField;
            }
            set {
                this.returnGeneratedLineItemsIndicatorField = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnGeneratedLineItemsIndicatorSpecified {
            get {
                return this.returnGeneratedLineItemsIndicatorFieldSpecified;
            }
            set {
                this.returnGeneratedLineItemsIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Enum attribute written by its XML name only while deliveryTermSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public DeliveryTermCodeType deliveryTerm {
            get {
                return this.deliveryTermField;
            }
            set {
                this.deliveryTermField = value;
                this.RaisePropertyChanged("deliveryTerm");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deliveryTermSpecified {
            get {
                return this.deliveryTermFieldSpecified;
            }
            set {
                this.deliveryTermFieldSpecified = value;
                this.RaisePropertyChanged("deliveryTermSpecified");
            }
        }
        
        /// <summary>
        /// Always serialized, because there is no Specified partner. An unset value goes out as
        /// DateTime.MinValue's day.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime documentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
                this.RaisePropertyChanged("documentDate");
            }
        }
        
        /// <summary>
        /// Null leaves the attribute out; any other value is written as given.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                this.transactionIdField = value;
                this.RaisePropertyChanged("transactionId");
            }
        }
        
        /// <summary>
        /// DefaultValue(true) suppresses the attribute when the value is true, so only an explicit
        /// false reaches the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(true)]
        public bool postToJournal {
            get {
                return this.postToJournalField;
            }
            set {
                this.postToJournalField = value;
                this.RaisePropertyChanged("postToJournal");
            }
        }
        
        /// <summary>
        /// Optional bool; it is sent only when roundAtLineLevelSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool roundAtLineLevel {
            get {
                return this.roundAtLineLevelField;
            }
            set {
                this.roundAtLineLevelField = value;
                this.RaisePropertyChanged("roundAtLineLevel");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool roundAtLineLevelSpecified {
            get {
                return this.roundAtLineLevelFieldSpecified;
            }
            set {
                this.roundAtLineLevelFieldSpecified = value;
                this.RaisePropertyChanged("roundAtLineLevelSpecified");
            }
        }
        
        /// <summary>
        /// Date-only attribute, sent only with paymentDateSpecified set.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }

        /// <summary>
        /// Ignored by XmlSerializer as data. XmlSerializer reads it to decide whether to emit
        /// paymentDate, and sets it on read.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
                this.RaisePropertyChanged("paymentDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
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
    
    /// <summary>
    /// Request with a buyer (BuyerType), a vendor (VendorType) and BuyerInputTaxRequestTypeLineItem
    /// lines. It has none of the TaxOverride, ImpositionToProcess, JurisdictionOverride or
    /// SitusOverride elements the other two requests carry. Its children run Currency,
    /// OriginalCurrency, Buyer, Vendor, then LineItem at Order 0 to 4. Its attributes match the
    /// inventory-removal request, plus recoverableDate and its flag.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:vertexinc:o-series:tps:7:0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    public class BuyerInputTaxRequestType : TaxTransactionRequestType {
        
        private CurrencyType currencyField;
        
        private CurrencyType originalCurrencyField;
        
        private BuyerType buyerField;
        
        private VendorType vendorField;
        
        private BuyerInputTaxRequestTypeLineItem[] lineItemField;
        
        private string documentNumberField;
        
        private string documentTypeField;
        
        private string billingTypeField;
        
        private string orderTypeField;
        
        /// <summary>
        /// Paired with postingDateFieldSpecified below; the date alone does not cause the attribute
        /// to be written.
        /// </summary>
        private System.DateTime postingDateField;

        private bool postingDateFieldSpecified;
        
        private string locationCodeField;
        
        private bool returnAssistedParametersIndicatorField;

        private bool returnAssistedParametersIndicatorFieldSpecified;
        
        private bool returnGeneratedLineItemsIndicatorField;

        private bool returnGeneratedLineItemsIndicatorFieldSpecified;
        
        private DeliveryTermCodeType deliveryTermField;

        private bool deliveryTermFieldSpecified;
        
        /// <summary>
        /// No flag accompanies this date, so it is emitted on every serialization.
        /// </summary>
        private System.DateTime documentDateField;
        
        private string transactionIdField;
        
        /// <summary>
        /// Date-only value gated by the following flag, as in ERSRequestType.
        /// </summary>
        private System.DateTime recoverableDateField;

        private bool recoverableDateFieldSpecified;
        
        /// <summary>
        /// Default handling comes from the constructor and DefaultValue(true), not from a Specified
        /// flag.
        /// </summary>
        private bool postToJournalField;
        
        private bool roundAtLineLevelField;

        private bool roundAtLineLevelFieldSpecified;
        
        private System.DateTime paymentDateField;

        private bool paymentDateFieldSpecified;
        
        private string documentSequenceIdField;

        /// <summary>
        /// Starts postToJournal at true, matching DefaultValue(true). A document read without that
        /// attribute therefore keeps true.
        /// </summary>
        public BuyerInputTaxRequestType() {
            this.postToJournalField = true;
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public CurrencyType Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
                this.RaisePropertyChanged("Currency");
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public CurrencyType OriginalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
                this.RaisePropertyChanged("OriginalCurrency");
            }
        }
        
        /// <summary>
        /// Typed as BuyerType rather than the ERSBuyerType used by ERSRequestType; a null buyer is
        /// omitted.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public BuyerType Buyer {
            get {
                return this.buyerField;
            }
            set {
                this.buyerField = value;
                this.RaisePropertyChanged("Buyer");
            }
        }
        
        /// <summary>
        /// Typed as VendorType, written at Order 3 right after Buyer; null means the element is
        /// absent.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public VendorType Vendor {
            get {
                return this.vendorField;
            }
            set {
                this.vendorField = value;
                this.RaisePropertyChanged("Vendor");
            }
        }
        
        /// <summary>
        /// Only list element of this request, at Order 4. Entries are
        /// BuyerInputTaxRequestTypeLineItem objects, each written as a flattened LineItem element
        /// with no wrapper.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("LineItem", Order=4)]
        public BuyerInputTaxRequestTypeLineItem[] LineItem {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                this.RaisePropertyChanged("LineItem");
            }
        }
        
        /// <summary>
        /// Omitted while null, like every string attribute in these requests.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
                this.RaisePropertyChanged("documentNumber");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
                this.RaisePropertyChanged("documentType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string billingType {
            get {
                return this.billingTypeField;
            }
            set {
                this.billingTypeField = value;
                this.RaisePropertyChanged("billingType");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string orderType {
            get {
                return this.orderTypeField;
            }
            set {
                this.orderTypeField = value;
                this.RaisePropertyChanged("orderType");
            }
        }
        
        /// <summary>
        /// The time of day is not serialized; only the calendar day goes out, and a value read back
        /// is at midnight.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime postingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
                this.RaisePropertyChanged("postingDate");
            }
        }

        /// <summary>
        /// Must be true for postingDate to be written. XmlSerializer sets it when reading a
        /// document that contains postingDate.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool postingDateSpecified {
            get {
                return this.postingDateFieldSpecified;
            }
            set {
                this.postingDateFieldSpecified = value;
                this.RaisePropertyChanged("postingDateSpecified");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string locationCode {
            get {
                return this.locationCodeField;
            }
            set {
                this.locationCodeField = value;
                this.RaisePropertyChanged("locationCode");
            }
        }
        
        /// <summary>
        /// Three states via the flag: omitted, "true" or "false", with the flag choosing between
        /// omitted and written.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnAssistedParametersIndicator {
            get {
                return this.returnAssistedParametersIndicatorField;
            }
            set {
                this.returnAssistedParametersIndicatorField = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnAssistedParametersIndicatorSpecified {
            get {
                return this.returnAssistedParametersIndicatorFieldSpecified;
            }
            set {
                this.returnAssistedParametersIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnAssistedParametersIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Gated by returnGeneratedLineItemsIndicatorSpecified; the value alone is never enough to
        /// emit it.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool returnGeneratedLineItemsIndicator {
            get {
                return this.returnGeneratedLineItemsIndicatorField;
            }
            set {
                this.returnGeneratedLineItemsIndicatorField = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicator");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool returnGeneratedLineItemsIndicatorSpecified {
            get {
                return this.returnGeneratedLineItemsIndicatorFieldSpecified;
            }
            set {
                this.returnGeneratedLineItemsIndicatorFieldSpecified = value;
                this.RaisePropertyChanged("returnGeneratedLineItemsIndicatorSpecified");
            }
        }
        
        /// <summary>
        /// Enum attribute sent only while deliveryTermSpecified is true, so the unset zero value
        /// stays out of the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public DeliveryTermCodeType deliveryTerm {
            get {
                return this.deliveryTermField;
            }
            set {
                this.deliveryTermField = value;
                this.RaisePropertyChanged("deliveryTerm");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deliveryTermSpecified {
            get {
                return this.deliveryTermFieldSpecified;
            }
            set {
                this.deliveryTermFieldSpecified = value;
                this.RaisePropertyChanged("deliveryTermSpecified");
            }
        }
        
        /// <summary>
        /// Has no Specified partner and is therefore always written, as DateTime.MinValue's day
        /// when never assigned.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime documentDate {
            get {
                return this.documentDateField;
            }
            set {
                this.documentDateField = value;
                this.RaisePropertyChanged("documentDate");
            }
        }
        
        /// <summary>
        /// Null omits the attribute; there is no separate flag.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public string transactionId {
            get {
                return this.transactionIdField;
            }
            set {
                this.transactionIdField = value;
                this.RaisePropertyChanged("transactionId");
            }
        }
        
        /// <summary>
        /// Date-only attribute this request shares with ERSRequestType; it is written only when
        /// recoverableDateSpecified is true.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime recoverableDate {
            get {
                return this.recoverableDateField;
            }
            set {
                this.recoverableDateField = value;
                this.RaisePropertyChanged("recoverableDate");
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag out of the XML. XmlSerializer reads it on output and sets it
        /// when a document contains recoverableDate.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool recoverableDateSpecified {
            get {
                return this.recoverableDateFieldSpecified;
            }
            set {
                this.recoverableDateFieldSpecified = value;
                this.RaisePropertyChanged("recoverableDateSpecified");
            }
        }
        
        /// <summary>
        /// Written only as postToJournal="false"; a true value equals the DefaultValue and is
        /// skipped.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        [global::System.ComponentModel.DefaultValueAttribute(true)]
        public bool postToJournal {
            get {
                return this.postToJournalField;
            }
            set {
                this.postToJournalField = value;
                this.RaisePropertyChanged("postToJournal");
            }
        }
        
        /// <summary>
        /// Optional bool; roundAtLineLevelSpecified must be true for it to appear.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public bool roundAtLineLevel {
            get {
                return this.roundAtLineLevelField;
            }
            set {
                this.roundAtLineLevelField = value;
                this.RaisePropertyChanged("roundAtLineLevel");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool roundAtLineLevelSpecified {
            get {
                return this.roundAtLineLevelFieldSpecified;
            }
            set {
                this.roundAtLineLevelFieldSpecified = value;
                this.RaisePropertyChanged("roundAtLineLevelSpecified");
            }
        }
        
        /// <summary>
        /// Calendar-day attribute gated by paymentDateSpecified.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
                this.RaisePropertyChanged("paymentDate");
            }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
                this.RaisePropertyChanged("paymentDateSpecified");
            }
        }
        
        /// <summary>
        /// Omitted when null; attribute position in the class has no effect on the XML.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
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
    
    /// <summary>
    /// Element type for BuyerInputTaxRequestType.LineItem. AnonymousType=true marks it as the
    /// unnamed type of that LineItem element, so it has no schema type name of its own. It declares
    /// no members, so each line item carries exactly what LineItemBITIType defines.
    /// </summary>
    [global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:vertexinc:o-series:tps:7:0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    public class BuyerInputTaxRequestTypeLineItem : LineItemBITIType {
    }
}

#pragma warning restore 1591
