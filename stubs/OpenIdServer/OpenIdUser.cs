// Stand-in for an OpenID Connect identity server: one account of its user store.
namespace OpenIdServer
{
    public class OpenIdUser
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string[] Groups { get; set; } = new string[0];
    }
}
