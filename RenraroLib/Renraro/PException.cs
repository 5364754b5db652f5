using System;

namespace Renraro
{
    /// <summary>An error of the product with a message meant for the log or the user.</summary>
    public class PException : Exception
    {
        public PException()
        {
        }

        public PException(string message) : base(message)
        {
        }

        public PException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
