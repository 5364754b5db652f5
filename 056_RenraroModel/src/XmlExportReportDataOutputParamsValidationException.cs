/*
 * Declares another stateless Exception subclass with the same three forwarding constructors.
 */
using System;

namespace Renraro.Model
{
    /// <summary>
    /// It derives from Exception itself, not from the non-Xml type, so catching one does not catch
    /// the other.
    /// </summary>
    public class XmlExportReportDataOutputParamsValidationException : Exception
    {
        public XmlExportReportDataOutputParamsValidationException() {}

        public XmlExportReportDataOutputParamsValidationException(string message) : base(message) {}

        public XmlExportReportDataOutputParamsValidationException(string message, Exception inner) : base(message, inner) {}
    }
}
