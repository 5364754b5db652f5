// Stand-in for OWIN/Katana (not served): who signed in at an external provider.
using System.Security.Claims;
using Microsoft.AspNet.Identity;

namespace Microsoft.AspNet.Identity.Owin
{
    public class ExternalLoginInfo
    {
        public UserLoginInfo Login { get; set; }

        public string DefaultUserName { get; set; }

        public string Email { get; set; }

        public ClaimsIdentity ExternalIdentity { get; set; }
    }
}
