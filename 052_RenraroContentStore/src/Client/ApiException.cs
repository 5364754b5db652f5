using System;

namespace Renraro.ContentStore
{
    /// <summary>
    /// A Content Store call answered with a status other than success.
    /// </summary>
    public class ApiException : Exception
    {
        public int StatusCode { get; private set; }
        public string Response { get; private set; }

        public ApiException(string message, int statusCode, string response, Exception innerException = null)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + (response ?? "(null)"), innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }
}
