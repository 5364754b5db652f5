/*
 * Pairs a user with its Permits, which are checked only when Validate is called.
 */
namespace Renraro.Model
{
    public class UserInformationGroupPermit: PermitsBase
    {
        public User User { get; set; }

        public UserInformationGroupPermit(User user, Permits permits)
        {
            User = user;
            Permits = permits;
        }
    }
}
