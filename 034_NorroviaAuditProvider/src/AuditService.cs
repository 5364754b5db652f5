using System.Collections.Generic;
using Norrovia.Auditing;
using Norrovia.Configuration;

namespace Norrovia.AuditProvider
{
    /// <summary>
    /// Writes the entries of the audit subscribers to the host's audit log. Auditing is off while
    /// the global setting /Globalsettings/Modules/AuditProvider/Disabled is set.
    /// </summary>
    public class AuditService
    {
        public bool Disabled => SystemConfiguration.Instance.GetBoolean("/Globalsettings/Modules/AuditProvider/Disabled");

        public void Save(Audit audit)
        {
            AuditLog.Add(audit);
        }

        public void Save(Audit audit, string info)
        {
            audit.Info = info;
            AuditLog.Add(audit);
        }

        public void Save(Audit audit, IEnumerable<AuditDetail> details)
        {
            audit.Details.AddRange(details);
            AuditLog.Add(audit);
        }
    }
}
