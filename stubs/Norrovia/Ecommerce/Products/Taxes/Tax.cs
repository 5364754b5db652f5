// Stand-in for the Norrovia host API: a tax on a product.
using Norrovia.Ecommerce.Prices;

namespace Norrovia.Ecommerce.Products.Taxes
{
    public class Tax
    {
        public string Name { get; set; }

        public Product Product { get; set; }

        public PriceRaw Amount { get; set; }

        public bool CalculateVat { get; set; }
    }
}
