/*
 * Holds a user name, password and language string, all settable without validation.
 */
using Newtonsoft.Json;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApplicationUser
    {
        public ApplicationUser()
        {
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Language { get; set; }
    }
}
