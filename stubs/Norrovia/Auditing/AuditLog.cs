// Stand-in for the Norrovia host API: the host's audit store (kept in memory by this stand-in).
using System.Collections.Generic;

namespace Norrovia.Auditing
{
    public static class AuditLog
    {
        private static readonly List<Audit> entries = new List<Audit>();

        public static IReadOnlyList<Audit> Entries
        {
            get
            {
                lock (entries)
                {
                    return entries.ToArray();
                }
            }
        }

        public static void Add(Audit audit)
        {
            lock (entries)
            {
                entries.Add(audit);
            }
        }
    }
}
