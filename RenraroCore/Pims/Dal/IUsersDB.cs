using System.Collections.Generic;
using Renraro.Model;
using Renraro.Model.AuditLog;
using Renraro.Security;

namespace Pims.Dal
{
    /// <summary>The users of the database (read and write).</summary>
    public interface IUsersDB
    {
        int GetActiveUsersCount();
        int GetActiveEditorsCount();
        IEnumerable<User> GetAllUsers(UserActivity activity, bool includeServiceUsers);
        IEnumerable<User> GetActiveUsersByEmail(string email);
        List<User> GetAllRenraroUsersWithEmail(ActivityState activityState, FromADState fromADState);
        UserExtended GetRenraroUserWithEmail(string email, ActivityState activityState, FromADState fromADState);
        void SetUserActive(string userId, bool isActive, string performedByUserId, AuditSource source, string location);
        void PatchUser(UserPartial user, string performedByUserId, AuditSource source, string location);
        void UpdateUser(UserExtended user, IPimsLicense license, string performedByUserId, AuditSource source, string location);
        void InsertAdUser(IPimsLicense license, string email, string name, List<string> languageEditors, List<string> languageReaders, List<string> userGroups, bool nonLocalizableLanguageGroups, ISesInfo sesInfo, AuditSource source, string location);
        void ConvertUserToADUser(User user);
        /// <summary>The user with this id; null when there is none.</summary>
        UserExtended GetUser(string userId);
    }
}
