/*
 * Sort position of an item within a catalog item of a given catalog spec type.
 */
namespace Renraro.Model
{
    public class ListSorting
    {
        public ListSorting(int catalogSpecType, int catalogItemId, int itemId, int order)
        {
            this.CatalogSpecType = catalogSpecType;
            this.CatalogItemId = catalogItemId;
            this.ItemId = itemId;
            this.Order = order;
        }

        /// <summary>
        /// The catalog spec type and catalog item id are set only by the constructor, while ItemId
        /// and Order stay publicly writable.
        /// </summary>
        public int CatalogSpecType { get; private set; }
        public int CatalogItemId { get; private set; }
        public int ItemId { get; set; }
        public int Order { get; set; }
    }
}
