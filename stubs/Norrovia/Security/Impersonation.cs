// Stand-in for the Norrovia host API: the stand-in host is not configured with hosting impersonation.

namespace Norrovia.Security
{
    public static class Impersonation
    {
        public static ImpersonationCredentials HostingImpersonateCredentials()
        {
            return null;
        }
    }
}
