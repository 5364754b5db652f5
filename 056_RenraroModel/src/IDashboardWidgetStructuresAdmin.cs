/*
 * An enumerable admin-side collection of DashboardWidgetStructureAdmin entries, with single add,
 * bulk add, remove and copy.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardWidgetStructuresAdmin : IEnumerable<DashboardWidgetStructureAdmin>
    {
        void Add(DashboardWidgetStructureAdmin widgetStructure);
        void AddRange(IEnumerable<DashboardWidgetStructureAdmin> widgetStructures);
        /// <summary>
        /// Returns the concrete DashboardWidgetStructuresAdmin type rather than this interface.
        /// </summary>
        DashboardWidgetStructuresAdmin Copy();
        void Remove(DashboardWidgetStructureAdmin widgetStructure);
    }
}
