using System.Net;
using System.Net.Http;

namespace Renraro.ContentStore
{
    /// <summary>
    /// A sign-in answered with a status worth retrying (408, 429, 502, 503, 504).
    /// </summary>
    public class TransientHttpRequestException : HttpRequestException
    {
        public TransientHttpRequestException(HttpStatusCode statusCode)
            : base("Transient HTTP status " + (int)statusCode)
        {
        }
    }
}
