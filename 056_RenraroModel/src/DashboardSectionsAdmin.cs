using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// List of DashboardSectionAdmin entries; Copy copies every entry so the result can be saved under a new dashboard.
    /// </summary>
    public class DashboardSectionsAdmin : IDashboardSectionsAdmin
    {
        private List<DashboardSectionAdmin> list = new List<DashboardSectionAdmin>();

        public DashboardSectionsAdmin()
        {
        }

        public DashboardSectionsAdmin(IEnumerable<DashboardSectionAdmin> items)
        {
            list.AddRange(items);
        }

        public DashboardSectionsAdmin Copy()
        {
            return new DashboardSectionsAdmin(list.Select(x => x.Copy()));
        }

        public void Add(DashboardSectionAdmin item)
        {
            list.Add(item);
        }

        public void Remove(DashboardSectionAdmin item)
        {
            list.Remove(item);
        }

        public IEnumerator<DashboardSectionAdmin> GetEnumerator()
        {
            return ((IEnumerable<DashboardSectionAdmin>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
