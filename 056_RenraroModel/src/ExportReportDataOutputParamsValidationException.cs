/*
 * Declares an Exception subclass that adds no state or behavior; each of its three constructors
 * passes its arguments straight to the base Exception.
 */
using System;

namespace Renraro.Model
{
    public class ExportReportDataOutputParamsValidationException : Exception
    {
        public ExportReportDataOutputParamsValidationException() {}

        public ExportReportDataOutputParamsValidationException(string message) : base(message) {}

        public ExportReportDataOutputParamsValidationException(string message, Exception inner) : base(message, inner) {}
    }
}
