// Stand-in for OWIN/Katana (not served): the response being built.

namespace Microsoft.Owin
{
    public interface IOwinResponse
    {
        int StatusCode { get; set; }

        string Location { get; }

        ResponseCookieCollection Cookies { get; }

        void Redirect(string location);
    }
}
