/*
 * A dashboard section: optional dashboard id and own id, name, order, its rows, and a widget
 * last-modified time.
 */
using System;

namespace Renraro.Model
{
    public interface IDashboardSection
    {
        int? DashboardId { get; set; }

        int? Id { get; }

        string Name { get; set; }

        int Order { get; set; }

        DateTime? WidgetLastModifiedDate { get; }

        IDashboardSectionRows SectionRows { get; }
    }
}
