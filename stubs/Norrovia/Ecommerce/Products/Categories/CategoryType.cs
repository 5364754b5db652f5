// Stand-in for the Norrovia host API: kind of a product category.

namespace Norrovia.Ecommerce.Products.Categories
{
    public enum CategoryType
    {
        Category,
        Property
    }
}
