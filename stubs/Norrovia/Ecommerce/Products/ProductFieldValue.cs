// Stand-in for the Norrovia host API: value of a custom product field.

namespace Norrovia.Ecommerce.Products
{
    public class ProductFieldValue
    {
        public ProductField ProductField { get; set; }

        public object Value { get; set; }
    }
}
