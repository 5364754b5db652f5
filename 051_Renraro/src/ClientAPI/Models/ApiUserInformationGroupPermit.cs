using Renraro.ClientAPI.Models.Users;
using Renraro.Model;

namespace Renraro.ClientAPI.Models
{
    /// <summary>
    /// ApiUserInformationGroupPermit
    /// </summary>
    public class ApiUserInformationGroupPermit
    {
        /// <summary>
        /// The user
        /// </summary>
        public ApiUser User { get; set; }

        /// <summary>
        /// The permits the group has
        /// </summary>
        public Permits Permits { get; set; }

        /// <summary>
        /// Parameterless constructor so the model can be built by deserialization.
        /// </summary>
        public ApiUserInformationGroupPermit() { }

        /// <summary>
        /// Pairs a user with the permits given to that user.
        /// </summary>
        public ApiUserInformationGroupPermit(ApiUser user, Permits permits)
        {
            User = user;
            Permits = permits;
        }
    }
}
