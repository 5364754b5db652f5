// Stand-in for the Norrovia host API: a shop (only the members the add-ins use).

namespace Norrovia.Ecommerce.Shops
{
    public class Shop
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string OrderFlowId { get; set; }

        public string StockStateId { get; set; }

        public string OrderContextId { get; set; }

        public bool IsDefault { get; set; }

        public ShopType UsageType { get; set; }

        public string Icon { get; set; }

        public long StockLocationID { get; set; }

        public bool UseAlternativeImages { get; set; }

        public string ImageFolder { get; set; }

        public bool ImageSearchInSubfolders { get; set; }

        public string ImagePatternSmall { get; set; }

        public string ImagePatternMedium { get; set; }

        public string ImagePatternLarge { get; set; }

        public string DefaultPrintTemplate { get; set; }

        public int ProductPrimaryPageId { get; set; }

        public bool AutoBuildIndex { get; set; }

        public string IndexRepository { get; set; }

        public string IndexName { get; set; }
    }
}
