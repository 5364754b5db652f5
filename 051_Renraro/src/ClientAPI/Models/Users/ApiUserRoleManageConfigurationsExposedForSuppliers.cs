/*
 * Maps the role for managing configurations exposed to suppliers between the domain and the API.
 * The constructor hands all three role values to ApiUserRoleBase, and ToModel rebuilds the domain
 * role, converting each inheriting group.
 */
using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleManageConfigurationsExposedForSuppliers : ApiUserRoleBase
    {
        public ApiUserRoleManageConfigurationsExposedForSuppliers() { }

        public ApiUserRoleManageConfigurationsExposedForSuppliers(UserRoleManageConfigurationsExposedForSuppliers role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleManageConfigurationsExposedForSuppliers ToModel()
        {
            // Select throws ArgumentNullException if the inherited-group list is null.
            return new UserRoleManageConfigurationsExposedForSuppliers(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
