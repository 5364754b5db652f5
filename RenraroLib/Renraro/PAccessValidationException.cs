using System;

namespace Renraro
{
    /// <summary>The session's user may not use the session.</summary>
    public class PAccessValidationException : PUserException
    {
        public PAccessValidationException()
        {
        }

        public PAccessValidationException(string message) : base(message)
        {
        }

        public PAccessValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
