// Stand-in for the Norrovia host API: how a product's price is found.

namespace Norrovia.Ecommerce.Products
{
    public enum PriceType
    {
        Fixed,
        CalculatedFromBom,
        PriceProvider
    }
}
