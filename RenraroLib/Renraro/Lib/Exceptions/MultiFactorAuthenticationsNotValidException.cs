using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>The sign-in code is wrong; the user may try again.</summary>
    public class MultiFactorAuthenticationsNotValidException : Renraro.PUserException
    {
        public MultiFactorAuthenticationsNotValidException()
        {
        }

        public MultiFactorAuthenticationsNotValidException(string message) : base(message)
        {
        }

        public MultiFactorAuthenticationsNotValidException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
