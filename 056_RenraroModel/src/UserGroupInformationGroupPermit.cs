/*
 * Pairs a user group with its Permits; the constructor does not call the inherited Validate.
 */
namespace Renraro.Model
{
    public class UserGroupInformationGroupPermit: PermitsBase
    {
        public UserGroup UserGroup { get; set; }

        public UserGroupInformationGroupPermit(UserGroup userGroup, Permits permits)
        {
            UserGroup = userGroup;
            Permits = permits;
        }
    }
}
