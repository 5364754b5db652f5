using System;

namespace Renraro
{
    /// <summary>The user does not exist (or is not active).</summary>
    public class PUserDoesNotExistException : PUserException
    {
        public PUserDoesNotExistException() : base("The user does not exist.")
        {
        }

        public PUserDoesNotExistException(string message) : base(message)
        {
        }

        public PUserDoesNotExistException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
