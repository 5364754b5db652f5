/*
 * Contract for reading audit entries in a time window, mapped to API models and sorted newest
 * first.
 */
using Renraro.APIService.Model;
using Renraro.Model;
using Pims;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Logic.AuditLogging
{
    public interface IAuditLogingToModel
    {
        Task<IEnumerable<APIAuditEntry>> GetAuditLogEntries(ISesInfo sesInfo, DateTimeOffset fromDateTime, DateTimeOffset toDateTime, CancellationToken cancellationToken);
    }
}
