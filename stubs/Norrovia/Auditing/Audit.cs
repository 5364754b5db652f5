// Stand-in for the Norrovia host API: one audit-log entry (object, action, parent, field details).
using System;
using System.Collections.Generic;

namespace Norrovia.Auditing
{
    public class Audit
    {
        public Audit(string objectType, string objectId)
            : this(objectType, objectId, null, null)
        {
        }

        public Audit(string objectType, string objectId, string variantId, string languageId)
        {
            ObjectType = objectType;
            ObjectId = objectId;
            VariantId = variantId;
            LanguageId = languageId;
            Date = DateTime.Now;
        }

        public string ObjectType { get; }

        public string ObjectId { get; }

        public string VariantId { get; }

        public string LanguageId { get; }

        public DateTime Date { get; }

        public string Action { get; set; }

        public string Parent { get; set; }

        public string Info { get; set; }

        public List<AuditDetail> Details { get; } = new List<AuditDetail>();
    }
}
