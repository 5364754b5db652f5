// Stand-in for the Norrovia host API: a product (only the members the add-ins use).
using System.Collections.Generic;
using Norrovia.Ecommerce.Products.Categories;

namespace Norrovia.Ecommerce.Products
{
    public class Product
    {
        public string Id { get; set; }

        public string VariantId { get; set; }

        public string LanguageId { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public bool Active { get; set; }

        public string DefaultShopId { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public double Stock { get; set; }

        public int StockGroupId { get; set; }

        public double Weight { get; set; }

        public double Volume { get; set; }

        public string VatGroupId { get; set; }

        public string ManufacturerId { get; set; }

        public string PeriodId { get; set; }

        public bool ShowInProductList { get; set; }

        public int VariantProductCount { get; set; }

        public int PriceCount { get; set; }

        public int UnitCount { get; set; }

        public string ImageSmall { get; set; }

        public string ImageMedium { get; set; }

        public string ImageLarge { get; set; }

        public ProductType Type { get; set; }

        public PriceType PriceType { get; set; }

        public double Rating { get; set; }

        public string Link1 { get; set; }

        public string Link2 { get; set; }

        public double DefaultPrice { get; set; }

        public double Cost { get; set; }

        public int PriceMatrixUnit { get; set; }

        public int PriceMatralveTornt { get; set; }

        public int PriceMatrixPeriod { get; set; }

        public int PriceMatrixMultiplePrices { get; set; }

        public int PriceMatrixQuantitySpecification { get; set; }

        public string OptimizedFor { get; set; }

        public string DefaultUnitId { get; set; }

        public string DefaultVariantComboId { get; set; }

        public int RelationSorting { get; set; }

        public ProductMeta Meta { get; set; }

        public bool ExcludeFromIndex { get; set; }

        public bool ExcludeFromCustomizedUrls { get; set; }

        public bool ExcludeFromAllProducts { get; set; }

        public double DefaultPoints { get; set; }

        public ApprovalState ApprovalState { get; set; }

        public int? WorkflowStateId { get; set; }

        public string PrimaryGroupId { get; set; }

        public ProductFieldValueCollection ProductFieldValues { get; set; }

        public Dictionary<string, FieldValueCollection> CategoryFieldValues { get; set; }
    
        public string EAN { get; set; }

        public long AutoId { get; set; }

        public Manufacturer Manufacturer { get; set; }

        public Norrovia.Ecommerce.International.Language Language => Norrovia.Ecommerce.Services.Languages.GetLanguage(LanguageId);

        public System.Collections.ObjectModel.Collection<Norrovia.Ecommerce.Products.Taxes.Tax> TaxCollection { get; } = new System.Collections.ObjectModel.Collection<Norrovia.Ecommerce.Products.Taxes.Tax>();

        /// <summary>The product's price in a currency and VAT country: its default price (the stand-in host has no price matrix or VAT).</summary>
        public Norrovia.Ecommerce.Prices.PriceInfo GetPrice(string currencyCode, string countryCode)
        {
            return new Norrovia.Ecommerce.Prices.PriceInfo(DefaultPrice, DefaultPrice);
        }
}
}
