// Stand-in for the Norrovia host API: a product's membership of a group.

namespace Norrovia.Ecommerce.Products
{
    public class ProductGroupRelation
    {
        public string ProductId { get; set; }

        public string GroupId { get; set; }

        public bool IsPrimary { get; set; }

        public int Sorting { get; set; }
    }
}
