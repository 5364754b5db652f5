using System;

namespace Renraro.Model
{
    /// <summary>
    /// Exception that indicates that there is a validation-rule violation.
    /// </summary>
    public class ExportActionParamsValidationException : Exception
    {
        public ExportActionParamsValidationException(string message) : base(message)
        {
        }
    }
}
