/*
 * Captures an exception's type name, message and stack trace in read-only fields. Both public
 * constructors pass through the private one; the second replaces the message but keeps type and
 * stack trace.
 */
using System;

namespace Renraro.ClientAPI.Models
{
    public class ApiException
    {
        public readonly string Type;
        public readonly string Message;
        public readonly string StackTrace;

        /// <summary>
        /// exc must not be null, because GetType() and Message are read from it before the body
        /// runs.
        /// </summary>
        public ApiException(Exception exc) : this(exc.GetType().Name, exc.Message, exc.StackTrace)
        {
        }

        public ApiException(Exception exc, string overrideMessage) : this(exc.GetType().Name, overrideMessage, exc.StackTrace)
        {
        }

        private ApiException(string type, string message, string stackTrace)
        {
            Type = type;
            Message = message;
            StackTrace = stackTrace;
        }
    }
}
