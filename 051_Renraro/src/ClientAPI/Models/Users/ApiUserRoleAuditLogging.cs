using System.Linq;
using Renraro.Model;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleAuditLogging : ApiUserRoleBase
    {
        public ApiUserRoleAuditLogging() { }

        /// <summary>
        /// The inherited groups are copied on the way back by ToModel.
        /// </summary>
        public ApiUserRoleAuditLogging(UserRoleAuditLogging role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleAuditLogging ToModel()
        {
            // HasRoleInheritedFromGroups must not be null, otherwise Select throws.
            return new UserRoleAuditLogging(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        }
    }
}
