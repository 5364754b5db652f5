/*
 * A distinct type lets catch blocks single out this failure; it adds no members beyond Exception.
 */
using System;

namespace Renraro.Model
{
    public class FilteredValuesConfigurationValidationException : Exception
    {
        public FilteredValuesConfigurationValidationException() { }
        public FilteredValuesConfigurationValidationException(string message) : base(message) { }
        public FilteredValuesConfigurationValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
