/*
 * A plain Exception subclass whose three constructors all forward directly to the base.
 */
using System;

namespace Renraro.Model
{
    public class FeatureValidationException : Exception
    {
        public FeatureValidationException() { }
        public FeatureValidationException(string message) : base(message) { }
        public FeatureValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
