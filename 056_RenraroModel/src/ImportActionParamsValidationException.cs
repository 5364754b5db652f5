using System;

namespace Renraro.Model
{
    /// <summary>
    /// Exception that indicates that there is a validation-rule violation.
    /// </summary>
    public class ImportActionParamsValidationException : Exception
    {
        public ImportActionParamsValidationException(string message) : base(message)
        {
        }
    }
}
