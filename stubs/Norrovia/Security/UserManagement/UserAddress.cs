// Stand-in for the Norrovia host API: an address of a user, kept in memory by the stand-in host.
using System.Collections.Concurrent;
using System.Linq;

namespace Norrovia.Security.UserManagement
{
    public class UserAddress
    {
        private static readonly ConcurrentDictionary<int, UserAddress> defaults = new ConcurrentDictionary<int, UserAddress>();

        public int UserId { get; set; }

        public bool IsDefault { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string Zip { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public static UserAddress GetUserDefaultAddress(int userId)
        {
            return defaults.TryGetValue(userId, out var address) ? address : null;
        }

        public void Save()
        {
            if (IsDefault)
            {
                defaults[UserId] = this;
            }
        }
    }
}
