/*
 * Gives quotation requests an array of LineItemQSI line items, serialized as LineItem elements at
 * order 9, the same slot that invoice requests use for their own line items.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
    public class QuotationRequest : WebApi.QuotationRequestType
    {
        private LineItemQSI[] lineItemField;

        public QuotationRequest()
        {
        }

        [XmlElement("LineItem", Order = 9)]
        public LineItemQSI[] LineItems
        {
            get
            {
                return this.lineItemField;
            }
            set
            {
                this.lineItemField = value;
                // The notification uses the element name LineItem.
                this.RaisePropertyChanged("LineItem");
            }
        }
    }
}
