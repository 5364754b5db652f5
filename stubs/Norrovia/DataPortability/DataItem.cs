// Stand-in for the Norrovia host API: one exported record of a data-portability provider.
using System;
using System.Collections.Generic;

namespace Norrovia.DataPortability
{
    public class DataItem
    {
        public DataItem()
        {
        }

        public DataItem(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }
}
