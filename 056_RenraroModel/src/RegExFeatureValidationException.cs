/*
 * A bare Exception subclass; the message and optional inner exception go to the base unchanged.
 */
using System;

namespace Renraro.Model
{
    public class RegExFeatureValidationException : Exception
    {
        public RegExFeatureValidationException() { }
        public RegExFeatureValidationException(string message) : base(message) { }
        public RegExFeatureValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
