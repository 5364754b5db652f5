// Stand-in for OWIN/Katana (not served): where a cookie set or deleted applies.

namespace Microsoft.Owin
{
    public class CookieOptions
    {
        public string Path { get; set; }
    }
}
