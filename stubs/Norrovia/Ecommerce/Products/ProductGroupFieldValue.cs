// Stand-in for the Norrovia host API: value of a custom product-group field.

namespace Norrovia.Ecommerce.Products
{
    public class ProductGroupFieldValue
    {
        public ProductGroupFieldValue(ProductGroupField productGroupField, object value)
        {
            ProductGroupField = productGroupField;
            Value = value;
        }

        public ProductGroupField ProductGroupField { get; }

        public object Value { get; set; }
    }
}
