/*
 * Active Directory operations used by login and maintenance code. They create an authentication
 * app from a token, check or create a user with groups and languages, move users to AD, and update
 * groups, languages and inactive users.
 */
using Renraro.Authentication;
using Pims;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Pims.Dal.Admin;

namespace Renraro.Logic
{
    public interface IActiveDirectoryService
    {
        void CheckUserGroupsAndLanguages(IAuthenticate app, ADIntegrationSettings adSettings, AuditSource source, string location);
        void GetGroupsAndCreateUser(IAuthenticate app, ADIntegrationSettings adSettings, string accessToken, AuditSource source, string location);
        Task<List<UserForAuthentication>> MigrateRenraroUsersToAD(ADIntegrationSettings adSettings);
        Task MigrateRenraroUserToAD(string email);
        Task UpdateGroupsAndLanguageInActiveDirectoryAsync(ADIntegrationSettings adSettings = null);
        /// <summary>
        /// ADTokenValidator treats a null return as invalid Active Directory settings.
        /// </summary>
        IAuthenticate CreateAuthenticateApp(ISesInfo sesInfo, string token);
        Task UpdateInactiveUsersAsync(string performedByUserId, AuditSource source, string location, ADIntegrationSettings adSettings = null);
    }
}
