using System;

namespace Renraro.Authentication
{
    /// <summary>The directory user is (or was just) deactivated.</summary>
    public class UserIsDeactivatedException : Exception
    {
        public UserIsDeactivatedException() : base("The user is deactivated.")
        {
        }

        public UserIsDeactivatedException(string message) : base(message)
        {
        }

        public UserIsDeactivatedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
