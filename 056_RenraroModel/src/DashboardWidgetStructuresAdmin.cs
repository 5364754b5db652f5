using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// List of DashboardWidgetStructureAdmin entries; Copy copies every entry so the result can be saved under a new dashboard.
    /// </summary>
    public class DashboardWidgetStructuresAdmin : IDashboardWidgetStructuresAdmin
    {
        private List<DashboardWidgetStructureAdmin> list = new List<DashboardWidgetStructureAdmin>();

        public DashboardWidgetStructuresAdmin()
        {
        }

        public DashboardWidgetStructuresAdmin(IEnumerable<DashboardWidgetStructureAdmin> items)
        {
            list.AddRange(items);
        }

        public DashboardWidgetStructuresAdmin Copy()
        {
            return new DashboardWidgetStructuresAdmin(list.Select(x => x.Copy()));
        }

        public void Add(DashboardWidgetStructureAdmin item)
        {
            list.Add(item);
        }

        public void AddRange(IEnumerable<DashboardWidgetStructureAdmin> items)
        {
            list.AddRange(items);
        }

        public void Remove(DashboardWidgetStructureAdmin item)
        {
            list.Remove(item);
        }

        public IEnumerator<DashboardWidgetStructureAdmin> GetEnumerator()
        {
            return ((IEnumerable<DashboardWidgetStructureAdmin>)list).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)list).GetEnumerator();
        }
    }
}
