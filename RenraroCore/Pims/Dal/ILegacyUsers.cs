using System;
using System.Data;
using Pims.Dal.Admin;

namespace Pims.Dal
{
    /// <summary>User and permit tables in their DataSet form.</summary>
    public interface ILegacyUsers
    {
        UserPermitsDS.UserPermitsDataTable GetPermitUsers(string userId, PermitType permitType, Guid permitId, int permitId2, bool onlyExisting);
        void UpdateUserPermits(UserPermitsDS.UserPermitsDataTable permits);
        /// <summary>Columns: UserID, Email.</summary>
        DataTable GetAllActiveADUsers();
        /// <summary>Columns: Language, ReadOnly (1 = reader).</summary>
        DataTable GetAllUserLanguages();
    }
}
