// Stand-in for the Norrovia host API: a system field of a table (e.g. AccessUser), kept in memory by the stand-in host.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Norrovia.Security.UserManagement.Common.CustomFields;

namespace Norrovia.Security.UserManagement.Common.SystemFields
{
    public class SystemField
    {
        private static readonly ConcurrentDictionary<string, SystemField> fields = new ConcurrentDictionary<string, SystemField>(StringComparer.OrdinalIgnoreCase);

        public SystemField(string name, string table, Types type, string systemName)
        {
            Name = name;
            Table = table;
            Type = type;
            SystemName = systemName;
        }

        public string Name { get; }

        public string Table { get; }

        public Types Type { get; }

        public string SystemName { get; }

        public static SystemFieldCollection GetSystemFields(string table)
        {
            var collection = new SystemFieldCollection();
            collection.AddRange(fields.Values.Where(field => string.Equals(field.Table, table, StringComparison.OrdinalIgnoreCase)));
            return collection;
        }

        public void Save()
        {
            fields[Table + "." + SystemName] = this;
        }
    }
}
