// Stand-in for the Norrovia host API: a relation from a product to a related product.
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Products
{
    public class ProductRelated
    {
        public string ProductId { get; set; }

        public string RelatedProductId { get; set; }

        public string RelatedProductVariantId { get; set; }

        public string RelatedGroupId { get; set; }

        public int SortOrder { get; set; }

        public IEnumerable<string> Countries { get; set; }

        public IEnumerable<string> Languages { get; set; }

        public IEnumerable<string> VariantOptions { get; set; }

        public IEnumerable<string> Shops { get; set; }
    }
}
