using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleManageSupplierSettings : ApiUserRoleBase
    {
        public ApiUserRoleManageSupplierSettings() { }

        /// <summary>
        /// The inherited groups are copied on the way back by ToModel.
        /// </summary>
        public ApiUserRoleManageSupplierSettings(UserRoleManageSupplierSettings role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleManageSupplierSettings ToModel()
        {
            // HasRoleInheritedFromGroups must not be null, otherwise Select throws.
            return new UserRoleManageSupplierSettings(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
