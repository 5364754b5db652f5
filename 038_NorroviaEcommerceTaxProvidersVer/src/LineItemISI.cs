/*
 * Adds decimal unit and extended prices to invoice line items, serialized as UnitPrice and
 * ExtendedPrice elements at orders 16 and 17. Each setter stores the value and then raises a
 * change notification.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    [DesignerCategory("code")]
    [XmlType(Namespace = "urn:vertexinc:o-series:tps:7:0")]
    public class LineItemISI : WebApi.LineItemISIType
    {
        private decimal price;
        private decimal totalPrice;

        public LineItemISI() {
            }
        
        [XmlElement("UnitPrice", Order=16)]
        public decimal Price {
            get {
                return this.price;
            }
            set {
                this.price = value;
                // Notifications use the element names UnitPrice and ExtendedPrice rather than the
                // property names.
                this.RaisePropertyChanged("UnitPrice");
            }
        }
        
        [XmlElement("ExtendedPrice", Order=17)]
        public decimal TotalPrice {
            get {
                return this.totalPrice;
            }
            set {
                this.totalPrice = value;
                this.RaisePropertyChanged("ExtendedPrice");
            }
        }
    }
}
