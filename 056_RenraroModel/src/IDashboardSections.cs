/*
 * A mutable collection of dashboard sections that can narrow to one dashboard id and exposes a
 * widget last-modified time.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardSections : IEnumerable<IDashboardSection>
    {
        DateTime? WidgetLastModifiedDate { get; }
        IDashboardSections ForDashboardId(int dashboardId);

        void Add(IDashboardSection section);
        void Remove(IDashboardSection section);
    }
}
