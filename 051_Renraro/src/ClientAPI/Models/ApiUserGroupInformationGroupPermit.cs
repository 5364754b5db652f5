using Renraro.ClientAPI.Models.Users;
using Renraro.Model;

namespace Renraro.ClientAPI.Models
{
    /// <summary>
    /// ApiUserGroupInformationGroupPermit
    /// </summary>
    public class ApiUserGroupInformationGroupPermit
    {
        /// <summary>
        /// The user group
        /// </summary>
        public ApiUserGroup UserGroup { get; set; }

        /// <summary>
        /// The permits the group has
        /// </summary>
        public Permits Permits { get; set; }

        /// <summary>
        /// Parameterless constructor so the model can be built by deserialization.
        /// </summary>
        public ApiUserGroupInformationGroupPermit() { }

        /// <summary>
        /// Pairs a user group with the permits that group holds.
        /// </summary>
        public ApiUserGroupInformationGroupPermit(ApiUserGroup userGroup, Permits permits)
        {
            UserGroup = userGroup;
            Permits = permits;
        }
    }
}
