/*
 * User group records and the group-membership checks used for admin and super-user status.
 * UserGroupExtended adds member users and roles, and validates the id with the same character rule
 * as user ids.
 */
using System.Collections.Generic;
using System.Linq;
using Renraro.Localization;
using Renraro.Model.Search;

namespace Renraro.Model
{
    public class UserGroup : UserAndGroupBaseEntity
    {
        public string Description { get; set; }
        /// <summary>
        /// True for the admins, super users and users groups, as recognized by the UserID helpers.
        /// </summary>
        public bool IsSystemGroup => UserID.IsGroupIdAdminsGroup(Id) || UserID.IsGroupIdSuperUsersGroup(Id) || UserID.IsGroupIdUsersGroup(Id);

        public UserGroup()
        {
        }

        public UserGroup(string id, string name, string description)
        {
            Id = id;
            Name = name ?? "";
            Description = description;
        }

        /// <summary>
        /// Uses the id as the name and leaves the description null.
        /// </summary>
        public UserGroup(string id) : this(id, id, null)
        {
        }

        /// <summary>
        /// True if any group in the list is the admins group; a null list throws.
        /// </summary>
        public static bool IsAdmins(List<UserGroup> userGroups) => userGroups.Any(ug => UserID.IsGroupIdAdminsGroup(ug.Id));

        public static bool IsSuperUsers(List<UserGroup> userGroups) =>
            userGroups.Any(ug => UserID.IsGroupIdSuperUsersGroup(ug.Id));
    }

    public class UserGroupExtended : UserGroup
    {
        public List<User> Users { get; set; }
        public UserRoles Roles { get; set; }

        public UserGroupExtended()
        {
        }

        public UserGroupExtended(UserGroup group, List<User> users, UserRoles userRoles) : base(group.Id, group.Name,
            group.Description)
        {
            // Null users or roles become empty values, so both properties are always set after
            // this constructor.
            Users = users ?? new List<User>();
            Roles = userRoles ?? new UserRoles();
        }

        public void Validate()
        {
            if (string.IsNullOrEmpty(Id))
            {
                throw new UserGroupValidationException( LOC.TEXT( LOC.ID.ERR_ID_CANT_BE_EMPTY ) );
            }

            // Same rule as user ids, so "sales.team" fails at the dot.
            foreach (char c in Id)
            {
                if (!User.IsValidCharInUserId(c))
                {
                    throw new UserGroupValidationException( LOC.TEXT( LOC.ID.ERR_GROUP_INVALID_ID ) );
                }
            }
        }
    }

    public class UserGroupValidationException : System.Exception
    {
        public UserGroupValidationException(string message) : base(message)
        {
        }
    }
}
