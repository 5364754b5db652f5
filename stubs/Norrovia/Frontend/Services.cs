// Stand-in for the Norrovia host API: the content services reached through Services.X.

namespace Norrovia.Frontend
{
    public static class Services
    {
        public static PageService Pages { get; } = new PageService();
    }
}
