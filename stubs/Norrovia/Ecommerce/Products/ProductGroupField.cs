// Stand-in for the Norrovia host API: a custom product-group field.

namespace Norrovia.Ecommerce.Products
{
    public class ProductGroupField
    {
        public string Id { get; set; }

        public string SystemName { get; set; }
    }
}
