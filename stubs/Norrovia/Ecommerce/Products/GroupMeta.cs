// Stand-in for the Norrovia host API: SEO meta data of a product group.

namespace Norrovia.Ecommerce.Products
{
    public class GroupMeta
    {
        public string Title { get; set; }

        public string Keywords { get; set; }

        public string Description { get; set; }

        public string Url { get; set; }

        public bool UrlIgnoreParent { get; set; }

        public string Canonical { get; set; }

        public string PrimaryPage { get; set; }
    }
}
