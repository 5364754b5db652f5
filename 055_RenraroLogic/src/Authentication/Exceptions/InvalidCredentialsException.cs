/*
 * Authentication failure raised when supplied credentials are rejected. Token exchanges throw it
 * for a non-MFA identity, or wrap a failed directory login in it with the original as the inner
 * exception.
 */
using System;
using System.Security.Authentication;

namespace Renraro.Logic.Authentication.Exceptions
{
    /// <summary>
    /// Exception where the given credentials was wrong
    /// </summary>
    public class InvalidCredentialsException : AuthenticationException
    {
        public InvalidCredentialsException()
        {
        }

        public InvalidCredentialsException(string message)
            : base(message)
        {
        }

        public InvalidCredentialsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
