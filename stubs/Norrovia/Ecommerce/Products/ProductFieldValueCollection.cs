// Stand-in for the Norrovia host API: the custom field values of a product.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products
{
    public class ProductFieldValueCollection : List<ProductFieldValue>
    {
        public ProductFieldValue GetProductFieldValue(string systemName)
        {
            return this.FirstOrDefault(value => string.Equals(value.ProductField?.SystemName, systemName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
