/*
 * Base dashboard section holding a name, the owning dashboard's id, an order and rows; the date of
 * the last widget change is read from those rows.
 */
using System;

namespace Renraro.Model
{
    public class DashboardSection : IDashboardSection
    {
        public Nullable<int> Id { get; protected set; }
        public virtual String Name { get; set; }
        public Nullable<int> DashboardId { get; set; }
        public int Order { get; set; }
        public Nullable<DateTime> WidgetLastModifiedDate { get { return SectionRows.WidgetLastModifiedDate; } }
        public IDashboardSectionRows SectionRows { get; private set; }


        public DashboardSection()
        {

        }

        /// <summary>
        /// Builds the rows from this section's id and the given widget structures.
        /// </summary>
        public DashboardSection(int id, String name, int dashboardId, int order, IDashboardWidgetStructures widgetStructureList)
        {
            this.Id = id;
            this.Name = name;
            this.DashboardId = dashboardId;
            this.Order = order;
            this.SectionRows = new DashboardSectionRows(this.Id.Value, widgetStructureList);
        }

        /// <summary>
        /// Takes rows that are already built, leaves Id, Name and DashboardId unset, and leaves
        /// Order at 0.
        /// </summary>
        public DashboardSection(IDashboardSectionRows sectionRows)
        {
            this.SectionRows = sectionRows;
        }
    }
}
