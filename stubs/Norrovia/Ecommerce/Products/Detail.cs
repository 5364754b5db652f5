// Stand-in for the Norrovia host API: an asset (detail) of a product.

namespace Norrovia.Ecommerce.Products
{
    public class Detail
    {
        public string Id { get; set; }

        public string ProductId { get; set; }

        public string VariantId { get; set; }

        public string LanguageId { get; set; }

        public int? GroupId { get; set; }

        public int SortOrder { get; set; }

        public bool IsDefault { get; set; }

        public string Value { get; set; }
    
        public string Name { get; set; }

        public DetailType Type { get; set; }
}
}
