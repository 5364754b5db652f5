using Renraro.Model;
using System.Linq;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserRoleContentStoreCustomPages : ApiUserRoleBase
    {
        public ApiUserRoleContentStoreCustomPages() { }

        /// <summary>
        /// The inherited groups are copied on the way back by ToModel.
        /// </summary>
        public ApiUserRoleContentStoreCustomPages(UserRoleContentStoreCustomPages role) : base(role.HasRoleDirectly, role.HasRoleInheritedFromGroups, role.ReadOnly) { }

        public UserRoleContentStoreCustomPages ToModel()
        {
            // HasRoleInheritedFromGroups must not be null, otherwise Select throws.
            return new UserRoleContentStoreCustomPages(HasRoleDirectly, HasRoleInheritedFromGroups.Select(x => x.ToModel()).ToList(), ReadOnly); // ToList is to be sure not not to refence the passed in one
        } 
    }
}
