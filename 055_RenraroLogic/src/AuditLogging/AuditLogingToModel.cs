/*
 * Reads audit log entries for a time window and turns them into API entry types. The window is
 * checked and the caller's audit role is required before the database is queried. Each entry is
 * mapped by entity type and the list is sorted newest first. The event name comes from the action,
 * plus the entity type for entity types other than authentication.
 */
using Renraro.APIService.Model;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Pims;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Renraro.Logic.AuditLogging
{
    public class AuditLogingToModel : IAuditLogingToModel
    {
        public async Task<IEnumerable<APIAuditEntry>> GetAuditLogEntries(ISesInfo sesInfo, DateTimeOffset fromDateTime, DateTimeOffset toDateTime, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNull(sesInfo, nameof(sesInfo));
            // An equal start and end is allowed; a later start is rejected.
            ArgumentValidation.ThrowIf(fromDateTime > toDateTime, nameof(fromDateTime), "fromDateTime must be less than or equal to toDateTime");
            // A span of exactly 90 days passes, but anything longer, even by a second, is
            // rejected.
            ArgumentValidation.ThrowIf(toDateTime - fromDateTime > TimeSpan.FromDays(90), nameof(toDateTime), "The time range cannot exceed 90 days");

            if (!sesInfo.CommonUserInfo.UserInfo.Roles.AuditLogging.HasRole)
            {
                throw new UserRoleMissingRequiredRoleForException(Localization.LOC.ID.API_ROLE_MISSING_MSG);
            }

            // Select and OrderByDescending are deferred, so the mapping runs only when the caller
            // enumerates the result. An unsupported entity type therefore throws at enumeration,
            // not here.
            var auditEntries = (await sesInfo.DAL.AuditLogDB.GetAuditEntriesAsync(fromDateTime, toDateTime, cancellationToken))
                .Select(entry => toApiAuditEntry(entry));

            return auditEntries.OrderByDescending(entry => entry.TimestampUtc);
        }

        private static APIAuditEntry toApiAuditEntry(AuditEntry entry)
        {
            ArgumentValidation.ThrowIfNull(entry, nameof(entry));
            // System and User entries share the user-management shape, with the entity ID as
            // UserId. Authentication entries have no performer. Group entries put the entity ID in
            // GroupId.
            switch (entry.EntityType)
            {
                case AuditEntityType.System:
                case AuditEntityType.User:
                    return new APIUserManagementAuditEntry
                    {
                        Event = getEventName(entry).ToLower(),
                        TimestampUtc = entry.TimestampUtc,
                        PerformedByUserId = entry.PerformerUserId,
                        UserId = entry.EntityId,
                        Interface = entry.ContextData?.Source ?? AuditSource.Unknown,
                        Source = entry.ContextData?.Location,
                        UserAgent = entry.ContextData?.UserAgent,
                        SessionId = entry.ContextData?.SessionId
                    };
                case AuditEntityType.Authentication:
                    return new APIAuthenticationAuditEntry
                    {
                        Event = getEventName(entry).ToLower(),
                        TimestampUtc = entry.TimestampUtc,
                        UserId = entry.EntityId,
                        Interface = entry.ContextData?.Source ?? AuditSource.Unknown,
                        Source = entry.ContextData?.Location,
                        UserAgent = entry.ContextData?.UserAgent,
                        SessionId = entry.ContextData?.SessionId
                    };
                case AuditEntityType.Group:
                    return new APIAuthorizationAuditEntry
                    {
                        Event = getEventName(entry).ToLower(),
                        TimestampUtc = entry.TimestampUtc,
                        PerformedByUserId = entry.PerformerUserId,
                        GroupId = entry.EntityId,
                        Interface = entry.ContextData?.Source ?? AuditSource.Unknown,
                        Source = entry.ContextData?.Location,
                        UserAgent = entry.ContextData?.UserAgent,
                        SessionId = entry.ContextData?.SessionId
                    };
                default:
                    throw new NotSupportedException($"Unsupported EntityType: {entry.EntityType}");
            }
        }

        /// <summary>
        /// Authentication events are named by action alone; others append the entity type. For
        /// example, action X on a Group entity gives "X_Group", which the caller lowercases to
        /// "x_group".
        /// </summary>
        private static string getEventName(Model.AuditLog.AuditEntry auditEntry)
        {
            if (auditEntry == null)
            {
                return "Unknown";
            }

            if (auditEntry.EntityType == AuditEntityType.Authentication)
            {
                return $"{auditEntry.ActionType}";
            }

            return $"{auditEntry.ActionType}_{auditEntry.EntityType}";
        }
    }
}
