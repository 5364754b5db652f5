// Stand-in for the Norrovia host API: facts about the installation (the stand-in host serves no HTTP/2, so no push promises).

namespace Norrovia.Content.Management
{
    public static class Installation
    {
        public static bool IsPushPromiseSupported => false;
    }
}
