// Example host: the site's groups, one name a line in roles.txt of the working directory (read-only).
using System;
using System.IO;
using System.Linq;
using System.Web.Security;

namespace EPiServerHost
{
    public class HostRoleProvider : RoleProvider
    {
        private static string[] Roles()
        {
            return File.Exists("roles.txt") ? File.ReadAllLines("roles.txt").Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() : new string[0];
        }

        public override bool RoleExists(string roleName) { return Roles().Contains(roleName, StringComparer.OrdinalIgnoreCase); }
        public override string[] GetAllRoles() { return Roles(); }
        public override string ApplicationName { get; set; }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { return new string[0]; }
        public override string[] GetRolesForUser(string username) { return new string[0]; }
        public override string[] GetUsersInRole(string roleName) { return new string[0]; }
        public override bool IsUserInRole(string username, string roleName) { return false; }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
    }
}
