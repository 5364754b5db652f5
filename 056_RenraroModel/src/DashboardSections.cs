using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Sections of dashboards.
    /// </summary>
    public class DashboardSections : IDashboardSections
    {
        private List<IDashboardSection> list = new List<IDashboardSection>();

        public DateTime? WidgetLastModifiedDate
        {
            get { return list.Count > 0 ? list.Max(s => s.WidgetLastModifiedDate) : (DateTime?)null; }
        }

        public IDashboardSections ForDashboardId(int dashboardId)
        {
            DashboardSections sections = new DashboardSections();
            foreach (IDashboardSection section in list.Where(s => s.DashboardId == dashboardId))
                sections.Add(section);
            return sections;
        }

        public void Add(IDashboardSection section)
        {
            list.Add(section);
        }

        public void Remove(IDashboardSection section)
        {
            list.Remove(section);
        }

        public IEnumerator<IDashboardSection> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
