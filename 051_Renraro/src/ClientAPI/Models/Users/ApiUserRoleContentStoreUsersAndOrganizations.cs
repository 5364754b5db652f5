/*
 * Maps the content-store users-and-organizations role between the domain and the API. The
 * constructor passes the direct flag, the inheriting groups and the read-only flag to
 * ApiUserRoleBase, and ToModel rebuilds the domain role from them.
 */
using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleContentStoreUsersAndOrganizations : ApiUserRoleBase
    {
        public ApiUserRoleContentStoreUsersAndOrganizations() { }

        public ApiUserRoleContentStoreUsersAndOrganizations(UserRoleContentStoreUsersAndOrganizations role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleContentStoreUsersAndOrganizations ToModel()
        {
            // Select throws ArgumentNullException if the inherited-group list is null.
            return new UserRoleContentStoreUsersAndOrganizations(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
