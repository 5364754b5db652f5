using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    /// <summary>
    /// Widget placements of a section (or of one row of it).
    /// </summary>
    public class DashboardWidgetStructures : IDashboardWidgetStructures
    {
        private List<IDashboardWidgetStructure> list = new List<IDashboardWidgetStructure>();

        public DateTime? WidgetLastModifiedDate
        {
            get
            {
                return list.Where(ws => ws.Widget != null).Select(ws => (DateTime?)ws.Widget.ModifiedDate).DefaultIfEmpty(null).Max();
            }
        }

        public void Add(IDashboardWidgetStructure section)
        {
            list.Add(section);
        }

        public void Remove(IDashboardWidgetStructure section)
        {
            list.Remove(section);
        }

        public IEnumerator<IDashboardWidgetStructure> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
