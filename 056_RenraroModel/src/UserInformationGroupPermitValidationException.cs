using System;

namespace Renraro.Model
{
    /// <summary>
    /// Exception thrown when there are permit validation errors in UserInformationGroup
    /// </summary>
    public class UserInformationGroupPermitValidationException : Exception
    {
        /// <summary>
        /// Without a message, Exception supplies its default text.
        /// </summary>
        public UserInformationGroupPermitValidationException() : base()
        {
        }
        
        public UserInformationGroupPermitValidationException(string message) : base(message)
        {
        }
        
        /// <summary>
        /// Keeps the underlying error as InnerException, so its stack trace stays with the rejected
        /// permits.
        /// </summary>
        public UserInformationGroupPermitValidationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
