using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>Users of supplier organizations.</summary>
    public interface IOrganizationUsersDB
    {
        OrganizationUser GetOrganizationUserById(int? id);
        void UpdateOrganizationUser(OrganizationUser organizationUser, UpdateKind updateKind, string performedByUserId, Renraro.Model.AuditLog.AuditSource source, string location);
    }
}
