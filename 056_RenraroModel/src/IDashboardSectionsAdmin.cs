/*
 * An admin-side section collection that supports add and remove, and copies into a
 * DashboardSectionsAdmin.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardSectionsAdmin : IEnumerable<DashboardSectionAdmin>
    {
        void Add(DashboardSectionAdmin section);

        DashboardSectionsAdmin Copy();

        void Remove(DashboardSectionAdmin section);
    }
}
