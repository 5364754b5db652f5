/*
 * An Exception subclass with the three usual constructors, each passing straight through to
 * Exception.
 */
using System;

namespace Renraro.Model
{
    public class NumberFeatureValidationException : Exception
    {
        public NumberFeatureValidationException() { }
        public NumberFeatureValidationException(string message) : base(message) { }
        public NumberFeatureValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
