// Stand-in for System.Data.Linq.Mapping.ColumnAttribute: names the database column a member is read from.
using System;

namespace System.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ColumnAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
