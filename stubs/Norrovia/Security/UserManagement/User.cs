// Stand-in for the Norrovia host API: an extranet/backend user (only the members the add-ins use); the stand-in
// host keeps saved users in memory.
namespace Norrovia.Security.UserManagement
{
    public class User
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<int, User> users = new System.Collections.Concurrent.ConcurrentDictionary<int, User>();

        public int ID { get; set; }

        public string UserName { get; set; }

        public string ExternalID { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string Zip { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public System.Collections.Generic.List<Norrovia.Security.UserManagement.Common.SystemFields.SystemFieldValue> SystemFieldValues { get; } = new System.Collections.Generic.List<Norrovia.Security.UserManagement.Common.SystemFields.SystemFieldValue>();

        /// <summary>The user signed in to the current request (none outside a web request unless the host sets one).</summary>
        public static User CurrentUser { get; set; }

        public static User GetUserByID(int id)
        {
            return users.TryGetValue(id, out var user) ? user : null;
        }

        public static User GetCurrentUser(PagePermissionLevels level)
        {
            return CurrentUser;
        }

        public void Save()
        {
            users[ID] = this;
        }
    }
}
