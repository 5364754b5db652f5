/*
 * Bundles what a tax calculation needs from an order: the taxable order lines, an order-level
 * discount amount and a map of discount amounts keyed by string. The constructor stores the given
 * references without copying or checking them.
 */
using Norrovia.Ecommerce.Orders;
using System.Collections.Generic;

namespace Norrovia.Ecommerce.TaxProviders.VertexTaxProvider
{
    internal class TaxOrder
    {
        public List<OrderLine> TaxableLines { get; set; }
        public decimal OrderDiscount { get; set; }
        public Dictionary<string, decimal> OrderDiscountsPerLine { get; set; }

        public TaxOrder(List<OrderLine> taxableLines, decimal orderDiscount, Dictionary<string, decimal> orderDiscountsPerLine)
        {
            TaxableLines = taxableLines;
            OrderDiscount = orderDiscount;
            OrderDiscountsPerLine = orderDiscountsPerLine;
        }
    }
}
