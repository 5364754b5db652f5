using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// List of DashboardUserGroupAccess entries; Copy copies every entry so the result can be saved under a new dashboard.
    /// </summary>
    public class DashboardUserGroupAccessList : IDashboardUserGroupAccessList
    {
        private List<DashboardUserGroupAccess> list = new List<DashboardUserGroupAccess>();

        public DashboardUserGroupAccessList()
        {
        }

        public DashboardUserGroupAccessList(IEnumerable<DashboardUserGroupAccess> items)
        {
            list.AddRange(items);
        }

        public DashboardUserGroupAccessList Copy()
        {
            return new DashboardUserGroupAccessList(list.Select(x => x.Copy()));
        }

        public void Add(DashboardUserGroupAccess item)
        {
            list.Add(item);
        }

        public void Remove(DashboardUserGroupAccess item)
        {
            list.Remove(item);
        }

        public IEnumerator<DashboardUserGroupAccess> GetEnumerator()
        {
            return ((IEnumerable<DashboardUserGroupAccess>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
