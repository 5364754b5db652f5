using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// List of DashboardOrganizationAccess entries; Copy copies every entry so the result can be saved under a new dashboard.
    /// </summary>
    public class DashboardOrganizationAccessList : IEnumerable<DashboardOrganizationAccess>
    {
        private List<DashboardOrganizationAccess> list = new List<DashboardOrganizationAccess>();

        public DashboardOrganizationAccessList()
        {
        }

        public DashboardOrganizationAccessList(IEnumerable<DashboardOrganizationAccess> items)
        {
            list.AddRange(items);
        }

        public DashboardOrganizationAccessList Copy()
        {
            return new DashboardOrganizationAccessList(list.Select(x => x.Copy()));
        }

        public void Add(DashboardOrganizationAccess item)
        {
            list.Add(item);
        }

        public void Remove(DashboardOrganizationAccess item)
        {
            list.Remove(item);
        }

        public IEnumerator<DashboardOrganizationAccess> GetEnumerator()
        {
            return ((IEnumerable<DashboardOrganizationAccess>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
