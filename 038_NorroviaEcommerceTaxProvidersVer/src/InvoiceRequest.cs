/*
 * Gives invoice requests an array of LineItemISI line items, serialized as LineItem elements at
 * order 9 in the namespace set on the class.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
    public class InvoiceRequest : WebApi.InvoiceRequestType
    {
        private LineItemISI[] lineItemField;

        public InvoiceRequest() {
            }
        
        [XmlElement("LineItem", Order=9)]
        public LineItemISI[] LineItems {
            get {
                return this.lineItemField;
            }
            set {
                this.lineItemField = value;
                // The change notification uses the element name LineItem, not the property name.
                this.RaisePropertyChanged("LineItem");
            }
        }
    }
}
