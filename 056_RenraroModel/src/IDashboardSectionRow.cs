/*
 * A row within a section: order, section id, its widget structures, and a widget last-modified
 * time.
 */
using System;

namespace Renraro.Model
{
    public interface IDashboardSectionRow
    {
        int Order { get; set; }

        int? SectionId { get; set; }

        DateTime? WidgetLastModifiedDate { get; }

        IDashboardWidgetStructures WidgetStruckures { get; }
    }
}
