// Stand-in for the Norrovia host API: base of the tax providers the host calls on carts, product lists and completed orders.
using System.Collections.Generic;
using Norrovia.Ecommerce.Orders;
using Norrovia.Ecommerce.Prices;
using Norrovia.Logging;

namespace Norrovia.Ecommerce.Products.Taxes
{
    public abstract class TaxProvider
    {
        public string Name { get; set; }

        public string ShippingCode { get; set; } = "SHIPPING";

        public abstract void AddTaxOrderLinesToOrder(Order order);

        public abstract void AddTaxesToProducts(IEnumerable<Product> products);

        public abstract void CommitTaxes(Order order);

        public virtual void OnAfterSettingsSaved()
        {
        }

        protected bool IsTaxableType(OrderLine orderLine)
        {
            return orderLine.HasType(OrderLineType.Product) || orderLine.HasType(OrderLineType.Fixed);
        }

        protected PriceInfo GetProductPriceWithoutDiscounts(OrderLine orderLine)
        {
            return new PriceInfo(orderLine.UnitPrice.PriceWithoutVAT * orderLine.Quantity, orderLine.UnitPrice.PriceWithVAT * orderLine.Quantity);
        }

        protected void SaveLog(string message)
        {
            LogManager.System.GetLogger("TaxProvider", (Name ?? GetType().Name) + ".log").Error(message);
        }
    }
}
