using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Model.AuditLog;

namespace Pims.Dal
{
    /// <summary>The audit log.</summary>
    public interface IAuditLogDB
    {
        Task<IEnumerable<AuditEntry>> GetAuditEntriesAsync(DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken);
    }
}
