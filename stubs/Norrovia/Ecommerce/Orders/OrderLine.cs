// Stand-in for the Norrovia host API: a line of an order; its price is the unit price times the quantity.
using System;
using Norrovia.Ecommerce.Prices;
using Norrovia.Ecommerce.Products;

namespace Norrovia.Ecommerce.Orders
{
    public class OrderLine
    {
        public OrderLine()
        {
        }

        public OrderLine(Order order)
        {
            Order = order;
            OrderId = order?.Id;
        }

        public string Id { get; set; }

        public Order Order { get; set; }

        public string OrderId { get; set; }

        public DateTime Date { get; set; }

        public DateTime Modified { get; set; }

        public string ProductId { get; set; }

        public string ProductVariantId { get; set; }

        public string ProductNumber { get; set; }

        public string ProductName { get; set; }

        public string ProductVariantText { get; set; }

        public double Quantity { get; set; }

        public Product Product { get; set; }

        public PriceInfo UnitPrice { get; set; } = new PriceInfo();

        public PriceInfo Price => new PriceInfo(UnitPrice.PriceWithoutVAT * Quantity, UnitPrice.PriceWithVAT * Quantity);

        public bool UnitPriceIsFixed { get; set; }

        public PriceInfo TotalDiscount { get; set; } = new PriceInfo();

        public string GiftCardCode { get; set; }

        public OrderLineType OrderLineType { get; set; }

        public string ParentLineId { get; set; }

        public bool HasType(OrderLineType type)
        {
            return OrderLineType == type;
        }
    }
}
