/*
 * An enumerable list of widget text entries that can be added to, removed from and cloned.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardWidget_txtList : IEnumerable<DashboardWidget_txt>
    {
        void Add(DashboardWidget_txt text);
        /// <summary>
        /// A clone variant that takes a widget id; both clone methods return the concrete
        /// DashboardWidget_txtList type.
        /// </summary>
        DashboardWidget_txtList CloneForWidgetId(int id);
        DashboardWidget_txtList Clone();
        void Remove(DashboardWidget_txt text);
    }
}
