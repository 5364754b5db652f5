/*
 * A mutable collection of section rows that also exposes a widget last-modified time.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardSectionRows : IEnumerable<IDashboardSectionRow>
    {
        DateTime? WidgetLastModifiedDate { get; }
        void Add(IDashboardSectionRow section);
        void Remove(IDashboardSectionRow section);
    }
}
