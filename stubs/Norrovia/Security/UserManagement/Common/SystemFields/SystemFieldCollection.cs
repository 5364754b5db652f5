// Stand-in for the Norrovia host API: the system fields of a table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Security.UserManagement.Common.SystemFields
{
    public class SystemFieldCollection : List<SystemField>
    {
        public bool ContainsSystemField(SystemField field)
        {
            return this.Any(existing => string.Equals(existing.Table, field.Table, StringComparison.OrdinalIgnoreCase) && string.Equals(existing.SystemName, field.SystemName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
