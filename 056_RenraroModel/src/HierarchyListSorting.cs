/*
 * ListSorting entry that also records a ParentId; every other argument goes to the base
 * constructor, and ParentId stays writable.
 */
namespace Renraro.Model
{
    public class HierarchyListSorting : ListSorting
    {
        public HierarchyListSorting(int catalogSpecType, int catalogItemId, int parentId, int itemId, int order)
            : base(catalogSpecType, catalogItemId, itemId, order)
        {
            this.ParentId = parentId;
        }

        public int ParentId { get; set; }
    }
}
