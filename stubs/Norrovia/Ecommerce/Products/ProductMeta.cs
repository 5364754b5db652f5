// Stand-in for the Norrovia host API: SEO meta data of a product.

namespace Norrovia.Ecommerce.Products
{
    public class ProductMeta
    {
        public string Title { get; set; }

        public string Keywords { get; set; }

        public string Description { get; set; }

        public string Url { get; set; }

        public string Canonical { get; set; }
    }
}
