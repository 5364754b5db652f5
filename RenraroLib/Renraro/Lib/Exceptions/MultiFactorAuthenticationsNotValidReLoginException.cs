using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>The sign-in code can no longer be used (expired, too many attempts, unknown); the user must log in again.</summary>
    public class MultiFactorAuthenticationsNotValidReLoginException : Renraro.PUserException
    {
        public MultiFactorAuthenticationsNotValidReLoginException()
        {
        }

        public MultiFactorAuthenticationsNotValidReLoginException(string message) : base(message)
        {
        }

        public MultiFactorAuthenticationsNotValidReLoginException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
