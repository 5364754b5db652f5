// Stand-in for OWIN/Katana (not served): whether a middleware acts on every request or only when challenged.

namespace Microsoft.Owin.Security
{
    public enum AuthenticationMode
    {
        Active,
        Passive
    }
}
