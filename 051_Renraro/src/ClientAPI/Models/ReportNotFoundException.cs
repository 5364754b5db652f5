/*
 * Exception that signals a missing report. The public constructors pass a message, and optionally
 * an inner exception, to Exception; the protected one supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Renraro.ClientAPI.Models
{
    [Serializable]
    public class ReportNotFoundException : Exception
    {
        public ReportNotFoundException(string message) : base(message)
        {
        }

        public ReportNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ReportNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
