// Stand-in for the Norrovia host API: one changed field of an audit entry.

namespace Norrovia.Auditing
{
    public class AuditDetail
    {
        public AuditDetail(string name, string oldValue, string newValue, string description)
        {
            Name = name;
            OldValue = oldValue;
            NewValue = newValue;
            Description = description;
        }

        public string Name { get; }

        public string OldValue { get; }

        public string NewValue { get; }

        public string Description { get; }
    }
}
