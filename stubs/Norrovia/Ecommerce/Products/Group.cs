// Stand-in for the Norrovia host API: a product group (only the members the add-ins use).
using System.Collections.Generic;
using Norrovia.Ecommerce.Products.Categories;

namespace Norrovia.Ecommerce.Products
{
    public class Group
    {
        public string Id { get; set; }

        public string LanguageId { get; set; }

        public string ShopId { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public int PageIdRelation { get; set; }

        public string LargeImage { get; set; }

        public string SmallImage { get; set; }

        public string Description { get; set; }

        public bool Assortment { get; set; }

        public string Icon { get; set; }

        public string RelatedGroupIds { get; set; }

        public string ManufacturerId { get; set; }

        public string VatGroupId { get; set; }

        public ProductType ProductType { get; set; }

        public int StockGroupId { get; set; }

        public bool InheritOrderLineFields { get; set; }

        public bool NavigationShowInMenu { get; set; }

        public bool NavigationShowInSiteMap { get; set; }

        public bool NavigationClickable { get; set; }

        public bool InheritCategoryFieldsFromParent { get; set; }

        public int WorkflowId { get; set; }

        public GroupMeta Meta { get; set; }

        public ProductCategory Category { get; set; }

        public Dictionary<string, FieldValueCollection> CategoryFieldValues { get; set; }

        public List<ProductGroupFieldValue> ProductGroupFieldValues { get; set; }

        public bool IsTopGroup { get; set; }

        public string PrimaryParentGroupId { get; set; }
    }
}
