// Stand-in for the Norrovia host API: what a shop is used for.

namespace Norrovia.Ecommerce.Shops
{
    public enum ShopType
    {
        Ecommerce,
        Warehouse,
        SalesSite
    }
}
