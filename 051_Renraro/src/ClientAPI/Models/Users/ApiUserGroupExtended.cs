/*
 * Group detail for the API, which adds member users and roles to ApiUserGroup and converts both
 * ways with UserGroupExtended through each member's own conversion.
 */
using Renraro.Model;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserGroupExtended : ApiUserGroup
    {
        public List<ApiUser> Users { get; set; }

        public ApiUserRoles UserRoles { get; set; }

        public ApiUserGroupExtended() { }

        public ApiUserGroupExtended(UserGroupExtended groupDetail) : base(groupDetail)
        {
            this.Users = groupDetail.Users.Select(x => new ApiUser(x)).ToList();
            UserRoles = new ApiUserRoles(groupDetail.Roles);
        }

        public UserGroupExtended ToDetailModel()
        {
            List<User> users = null;
            if (Users != null)
            {
                users = new List<User>(Users.Select(x => x.ToModel()));
            }

            // Unlike ApiUserExtended, the admin and super flags come from this group's own Id. A
            // null Users or UserRoles passes through as null.
            UserRoles userRoles = UserRoles?.ToModel(UserID.IsGroupIdAdminsGroup(Id), UserID.IsGroupIdSuperUsersGroup(Id));

            return new UserGroupExtended(ToModel(), users, userRoles);
        }
    }
}
