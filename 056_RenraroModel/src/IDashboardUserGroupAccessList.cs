/*
 * A collection of per-user-group dashboard access entries with add, remove and copy.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardUserGroupAccessList : IEnumerable<DashboardUserGroupAccess>
    {
        void Add(DashboardUserGroupAccess groupAccess);

        DashboardUserGroupAccessList Copy();

        void Remove(DashboardUserGroupAccess groupAccess);
    }
}
