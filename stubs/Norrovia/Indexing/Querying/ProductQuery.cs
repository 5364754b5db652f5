// Stand-in for the Norrovia host API: a product query ("Field=Value" on a product property or
// custom field, empty = all products) over the stand-in host's products.
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovia.Ecommerce.Products;

namespace Norrovia.Indexing.Querying
{
    public class ProductQuery
    {
        public string Field { get; set; }

        public string Value { get; set; }

        public static ProductQuery Parse(string expression)
        {
            int split = (expression ?? string.Empty).IndexOf('=');
            return split > 0 ? new ProductQuery { Field = expression.Substring(0, split).Trim(), Value = expression.Substring(split + 1).Trim() } : new ProductQuery();
        }

        public List<Product> Execute()
        {
            return ProductService.Instance.GetAll().Where(Matches).ToList();
        }

        private bool Matches(Product product)
        {
            if (string.IsNullOrEmpty(Field))
            {
                return true;
            }

            object value = typeof(Product).GetProperty(Field)?.GetValue(product) ?? product.ProductFieldValues?.GetProductFieldValue(Field)?.Value;
            return string.Equals(Convert.ToString(value), Value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
