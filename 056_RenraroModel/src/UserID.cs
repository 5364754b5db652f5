/*
 * Holds fixed group and user names and checks whether a group id names one of the three groups.
 */
using System;
namespace Renraro.Model
{
    public class UserID
    {
        /// <summary>
        /// The comparisons are ordinal and ignore case, so "admins" matches; groupId must not be
        /// null because Equals is called on it.
        /// </summary>
        public static bool IsGroupIdAdminsGroup(String groupId) { return groupId.Equals(AdminsGroupName, StringComparison.OrdinalIgnoreCase); }
        public static bool IsGroupIdSuperUsersGroup(String groupId) { return groupId.Equals(SupersGroupName, StringComparison.OrdinalIgnoreCase); }
        public static bool IsGroupIdUsersGroup(String groupId) { return groupId.Equals(UsersGroupName, StringComparison.OrdinalIgnoreCase); }
        public const String AdminsGroupName = "Admins";
        public const String SupersGroupName = "SuperUsers";
        public const String UsersGroupName = "Users";
        public const String AdminUserName = "Admin";
        public const String ServiceAccountUserName = "ServiceAccount";
    }
}
