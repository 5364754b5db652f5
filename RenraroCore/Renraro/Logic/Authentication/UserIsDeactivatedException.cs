using System;

namespace Renraro.Logic.Authentication
{
    /// <summary>The directory sync deactivated the user (it is in none of the required groups).</summary>
    public class UserIsDeactivatedException : Renraro.Authentication.UserIsDeactivatedException
    {
        public UserIsDeactivatedException()
        {
        }

        public UserIsDeactivatedException(string message) : base(message)
        {
        }
    }
}
