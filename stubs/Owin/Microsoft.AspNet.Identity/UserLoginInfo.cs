// Stand-in for OWIN/Katana (not served): a login of a user at an external provider.

namespace Microsoft.AspNet.Identity
{
    public sealed class UserLoginInfo
    {
        public UserLoginInfo(string loginProvider, string providerKey)
        {
            LoginProvider = loginProvider;
            ProviderKey = providerKey;
        }

        public string LoginProvider { get; }

        public string ProviderKey { get; }
    }
}
