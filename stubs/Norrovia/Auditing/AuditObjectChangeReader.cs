// Stand-in for the Norrovia host API: collects old/new value pairs and returns the ones that differ.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Norrovia.Auditing
{
    public class AuditObjectChangeReader
    {
        private readonly List<AuditDetail> trackedValues = new List<AuditDetail>();

        public void TrackChange<T>(string name, T oldValue, T newValue)
        {
            TrackChange(name, oldValue, newValue, null);
        }

        public void TrackChange<T>(string name, T oldValue, T newValue, string description)
        {
            trackedValues.Add(new AuditDetail(name, ToText(oldValue), ToText(newValue), description));
        }

        public IEnumerable<AuditDetail> GetChanges(bool includeUnchanged = false)
        {
            return trackedValues.Where(detail => includeUnchanged || !string.Equals(detail.OldValue ?? string.Empty, detail.NewValue ?? string.Empty, StringComparison.Ordinal)).ToList();
        }

        private static string ToText(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
