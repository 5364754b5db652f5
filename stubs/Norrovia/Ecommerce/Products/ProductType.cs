// Stand-in for the Norrovia host API: kind of a product.

namespace Norrovia.Ecommerce.Products
{
    public enum ProductType
    {
        Stock,
        Service,
        Bom,
        Discount
    }
}
