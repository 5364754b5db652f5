/*
 * A collection of per-user dashboard access entries with add, remove and copy.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardUserAccessList : IEnumerable<DashboardUserAccess>
    {
        void Add(DashboardUserAccess userAccess);

        DashboardUserAccessList Copy();

        void Remove(DashboardUserAccess userAccess);
    }
}
