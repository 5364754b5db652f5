using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// List of DashboardUserAccess entries; Copy copies every entry so the result can be saved under a new dashboard.
    /// </summary>
    public class DashboardUserAccessList : IDashboardUserAccessList
    {
        private List<DashboardUserAccess> list = new List<DashboardUserAccess>();

        public DashboardUserAccessList()
        {
        }

        public DashboardUserAccessList(IEnumerable<DashboardUserAccess> items)
        {
            list.AddRange(items);
        }

        public DashboardUserAccessList Copy()
        {
            return new DashboardUserAccessList(list.Select(x => x.Copy()));
        }

        public void Add(DashboardUserAccess item)
        {
            list.Add(item);
        }

        public void Remove(DashboardUserAccess item)
        {
            list.Remove(item);
        }

        public IEnumerator<DashboardUserAccess> GetEnumerator()
        {
            return ((IEnumerable<DashboardUserAccess>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
