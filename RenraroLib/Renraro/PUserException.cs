using System;

namespace Renraro
{
    /// <summary>An error whose message is meant for the user (e.g. a rule the input breaks).</summary>
    public class PUserException : PException
    {
        public PUserException()
        {
        }

        public PUserException(string message) : base(message)
        {
        }

        public PUserException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
