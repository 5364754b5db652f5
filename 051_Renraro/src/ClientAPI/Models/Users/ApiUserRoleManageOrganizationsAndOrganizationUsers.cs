/*
 * Maps the role for managing organizations and their users between the domain and the API. The
 * constructor hands the direct flag, the inheriting groups and the read-only flag to
 * ApiUserRoleBase, and ToModel rebuilds the domain role.
 */
using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleManageOrganizationsAndOrganizationUsers : ApiUserRoleBase
    {
        public ApiUserRoleManageOrganizationsAndOrganizationUsers() { }

        public ApiUserRoleManageOrganizationsAndOrganizationUsers(UserRoleManageOrganizationsAndOrganizationUsers role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleManageOrganizationsAndOrganizationUsers ToModel()
        {
            // Select throws ArgumentNullException if the inherited-group list is null.
            return new UserRoleManageOrganizationsAndOrganizationUsers(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
