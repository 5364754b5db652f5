/*
 * Splits one section's widget structures into numbered rows, using line-break entries as row
 * separators, and exposes the rows as an enumerable collection that can also be changed with Add
 * and Remove. The latest modification date is worked out from the rows each time it is read.
 */
using Renraro.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model
{
    public class DashboardSectionRows : IDashboardSectionRows
    {
        private List<IDashboardSectionRow> list = new List<IDashboardSectionRow>();

        public DateTime? WidgetLastModifiedDate
        {
            get
            {
                // Max skips rows whose date is null, so the result is null when the list is empty
                // or no row has a date.
                return list.Count > 0 ? list.Max(sl => sl.WidgetLastModifiedDate) : (DateTime?)null;
            }
        }

        public DashboardSectionRows(int sectionId, IDashboardWidgetStructures widgetStructureList)
        {
            DashboardWidgetStructures rowWidgetStructures = new DashboardWidgetStructures();
            int rowIndex = 0;

            // Row 0 is created before the loop, so a section with no widgets still has one empty
            // row.
            list.Add(new DashboardSectionRow(sectionId, rowIndex, rowWidgetStructures));

            // Example: for entries A, break, B, break in this section, the rows are 0:[A], 1:[B]
            // and 2:[]. A trailing break leaves an empty last row, and break entries are never
            // stored in any row.
            foreach (IDashboardWidgetStructure widgetStructure in widgetStructureList.Where(ws => ws.SectionId == sectionId))
            {
                if (widgetStructure.IsLineBreak)
                {
                    rowIndex++;
                    // Each new row gets its own collection, so later widgets go into it while
                    // earlier rows keep their contents.
                    rowWidgetStructures = new DashboardWidgetStructures();

                    list.Add(new DashboardSectionRow(sectionId, rowIndex, rowWidgetStructures));
                }
                else
                {
                    rowWidgetStructures.Add(widgetStructure);
                }
            }
        }

        public void Add(IDashboardSectionRow section)
        {
            list.Add(section);
        }

        public void Remove(IDashboardSectionRow section)
        {
            list.Remove(section);
        }

        public IEnumerator<IDashboardSectionRow> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)list).GetEnumerator();
        }
    }
}
