/*
 * An enumerable collection of widget placements that can be added to and removed from, and that
 * reports when its widgets were last modified.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardWidgetStructures : IEnumerable<IDashboardWidgetStructure>
    {
        /// <summary>
        /// Nullable, so a collection may report no modification date.
        /// </summary>
        DateTime? WidgetLastModifiedDate { get; }
        void Add(IDashboardWidgetStructure section);
        void Remove(IDashboardWidgetStructure section);
    }
}
