/*
 * One row of a dashboard section, holding a section id, an order and widget structures; the date
 * of the last widget change is read from those structures. The constructor replaces the default
 * structure list with the one passed in.
 */
using System;

namespace Renraro.Model
{
    public class DashboardSectionRow : IDashboardSectionRow
    {
        public Nullable<int> SectionId { get; set; }
        public int Order { get; set; }
        #region WidgetStructures
        public Nullable<DateTime> WidgetLastModifiedDate { get { return WidgetStruckures.WidgetLastModifiedDate; } }
        public IDashboardWidgetStructures WidgetStruckures { get; private set; } = new DashboardWidgetStructures();
        #endregion


        public DashboardSectionRow(Nullable<int> sectionId, int order, IDashboardWidgetStructures widgetStruckures)
        {
            SectionId = sectionId;
            Order = order;
            this.WidgetStruckures = widgetStruckures;
        }
    }
}
