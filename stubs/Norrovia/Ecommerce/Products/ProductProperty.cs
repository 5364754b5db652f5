// Stand-in for the Norrovia host API: one row of a product's property-field list, with its previous state.
using System.Data;

namespace Norrovia.Ecommerce.Products
{
    public class ProductProperty
    {
        public DataRowState State { get; set; }

        public string ProductId { get; set; }

        public string LanguageId { get; set; }

        public string VariantId { get; set; }

        public string CategoryId { get; set; }

        public string FieldId { get; set; }

        public int? SortOrder { get; set; }

        public int? OldSortOrder { get; set; }

        public object Value { get; set; }

        public object OldValue { get; set; }
    }
}
