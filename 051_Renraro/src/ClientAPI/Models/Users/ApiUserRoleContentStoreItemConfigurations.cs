using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleContentStoreItemConfigurations : ApiUserRoleBase
    {
        public ApiUserRoleContentStoreItemConfigurations() { }

        /// <summary>
        /// The inherited groups are copied on the way back by ToModel.
        /// </summary>
        public ApiUserRoleContentStoreItemConfigurations(UserRoleContentStoreItemConfigurations role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleContentStoreItemConfigurations ToModel()
        {
            // HasRoleInheritedFromGroups must not be null, otherwise Select throws.
            return new UserRoleContentStoreItemConfigurations(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
