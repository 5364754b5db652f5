/*
 * Declares an exception type that a catch clause can select by type, with the standard constructor
 * set.
 */
using System;

namespace Renraro.Model
{
    public class InformationGroupValidationException : Exception
    {
        public InformationGroupValidationException()
        {
        }

        public InformationGroupValidationException(string message) : base(message)
        {
        }

        /// <summary>
        /// The wrapped exception stays reachable through InnerException.
        /// </summary>
        public InformationGroupValidationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
