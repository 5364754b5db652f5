using System.Data;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The custom order of items under a parent.</summary>
    public interface IListSortingDb
    {
        void InsertOrUpdateItemOrder(ListSorting listSorting, int parentId, IDbTransaction transaction);
    }
}
