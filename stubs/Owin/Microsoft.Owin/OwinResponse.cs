// Stand-in for OWIN/Katana (not served): the response being built.

namespace Microsoft.Owin
{
    public class OwinResponse : IOwinResponse
    {
        public int StatusCode { get; set; } = 200;

        public string Location { get; private set; }

        public ResponseCookieCollection Cookies { get; } = new ResponseCookieCollection();

        public void Redirect(string location)
        {
            StatusCode = 302;
            Location = location;
        }
    }
}
