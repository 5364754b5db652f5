using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>The user has no valid e-mail address to send a sign-in code to.</summary>
    public class MultiFactorAuthenticationMissingOrInvalidEmailException : Renraro.PUserException
    {
        public MultiFactorAuthenticationMissingOrInvalidEmailException() : base("The user has no valid e-mail address.")
        {
        }

        public MultiFactorAuthenticationMissingOrInvalidEmailException(string message) : base(message)
        {
        }

        public MultiFactorAuthenticationMissingOrInvalidEmailException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
