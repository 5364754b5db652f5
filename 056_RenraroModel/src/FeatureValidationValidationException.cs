/*
 * An Exception subclass carrying nothing extra; each constructor hands its arguments unchanged to
 * Exception.
 */
using System;

namespace Renraro.Model
{
    public class FeatureValidationValidationException : Exception
    {
        /// <summary>
        /// The parameterless form gets Exception's default message.
        /// </summary>
        public FeatureValidationValidationException() { }
        public FeatureValidationValidationException(string message) : base(message) { }
        public FeatureValidationValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
