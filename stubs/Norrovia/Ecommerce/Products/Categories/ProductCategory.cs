// Stand-in for the Norrovia host API: a product category (field group).

namespace Norrovia.Ecommerce.Products.Categories
{
    public class ProductCategory
    {
        public string Id { get; set; }

        public CategoryType CategoryType { get; set; }
    }
}
