// Stand-in for the Norrovia host API: a field of a product category.
using Norrovia.Ecommerce.Products;

namespace Norrovia.Ecommerce.Products.Categories
{
    public class Field
    {
        public string Id { get; set; }

        public ProductCategory Category { get; set; }

        public FieldType FieldType { get; set; }
    }
}
