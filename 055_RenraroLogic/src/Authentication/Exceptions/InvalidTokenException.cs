using System.Security.Authentication;

namespace Renraro.Logic.Authentication.Exceptions
{
    /// <summary>
    /// Exception where the given token was not correctly signed/valid
    /// </summary>
    public class InvalidTokenException : AuthenticationException
    {
        /// <summary>
        /// Raised when a presented token cannot be read or fails validation.
        /// </summary>
        public InvalidTokenException()
        {
        }

        public InvalidTokenException(string message)
            : base(message)
        {
        }
    }
}
