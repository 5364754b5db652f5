// Stand-in for the Norrovia host API: the outcome of an external login the host turns into a local sign-in.

namespace Norrovia.Security.UserManagement.ExternalAuthentication
{
    public class ExternalLoginResult
    {
        public bool Success { get; set; }

        public int ProviderID { get; set; }

        public string ProviderKey { get; set; }

        public string DefaultUserName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string ErrorText { get; set; }
    }
}
