using System;

namespace Renraro.Authentication
{
    /// <summary>No directory application could be set up from the settings.</summary>
    public class CouldNotInitializeAppException : Exception
    {
        public CouldNotInitializeAppException() : base("Active Directory integration is not configured.")
        {
        }

        public CouldNotInitializeAppException(string message) : base(message)
        {
        }

        public CouldNotInitializeAppException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
