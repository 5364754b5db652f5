// Stand-in for the Norrovia host API: creates order lines and sets their prices.
using Norrovia.Ecommerce.Prices;
using Norrovia.Ecommerce.Products;

namespace Norrovia.Ecommerce.Orders
{
    public class OrderLineService
    {
        public OrderLine Create(Order order, Product product, double quantity)
        {
            var orderLine = new OrderLine(order)
            {
                Product = product,
                ProductId = product.Id,
                ProductVariantId = product.VariantId,
                ProductNumber = product.Number,
                ProductName = product.Name,
                Quantity = quantity,
                OrderLineType = OrderLineType.Product,
                UnitPrice = product.GetPrice(order.CurrencyCode, order.VatCountry?.Code2)
            };
            order.OrderLines.Add(orderLine);
            return orderLine;
        }

        public void SetUnitPrice(OrderLine orderLine, double price, bool isFixed)
        {
            SetUnitPrice(orderLine, new PriceInfo(price, price), isFixed);
        }

        public void SetUnitPrice(OrderLine orderLine, PriceInfo price, bool isFixed)
        {
            orderLine.UnitPrice = new PriceInfo(price.PriceWithoutVAT, price.PriceWithVAT);
            orderLine.UnitPriceIsFixed = isFixed;
        }
    }
}
