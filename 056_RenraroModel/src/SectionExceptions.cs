/*
 * Declares exception types for a section and for a section element failing validation, each with
 * the three usual Exception constructors passing message and inner exception to the base.
 */
using System;

namespace Renraro.Model
{
    public class SectionValidationException : Exception
    {
        public SectionValidationException() { }

        public SectionValidationException(string message) : base(message) { }

        public SectionValidationException(string message, Exception inner) : base(message, inner) { }
    }

    public class SectionElementValidationException : Exception
    {
        public SectionElementValidationException() { }

        public SectionElementValidationException(string message) : base(message) { }

        public SectionElementValidationException(string message, Exception inner) : base(message, inner) { }
    }
}
