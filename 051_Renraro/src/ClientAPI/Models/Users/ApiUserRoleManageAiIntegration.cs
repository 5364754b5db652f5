using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleManageAiIntegration : ApiUserRoleBase
    {
        public ApiUserRoleManageAiIntegration() { }

        /// <summary>
        /// Maps to UserRoleAiIntegration, whose name differs from this class's name.
        /// </summary>
        public ApiUserRoleManageAiIntegration(UserRoleAiIntegration role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleAiIntegration ToModel()
        {
            // HasRoleInheritedFromGroups must not be null, otherwise Select throws.
            return new UserRoleAiIntegration(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
