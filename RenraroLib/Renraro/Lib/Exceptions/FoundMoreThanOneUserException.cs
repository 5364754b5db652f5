using System;

namespace Renraro.Lib.Exceptions
{
    /// <summary>More than one user matches where one is expected.</summary>
    public class FoundMoreThanOneUserException : Renraro.PUserException
    {
        public FoundMoreThanOneUserException()
        {
        }

        public FoundMoreThanOneUserException(string message) : base(message)
        {
        }

        public FoundMoreThanOneUserException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
