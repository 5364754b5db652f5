// Stand-in for the EPiServer CMS 5 host API: access levels on pages.
namespace EPiServer.Security
{
    public enum AccessLevel
    {
        NoAccess = 0,
        Read = 1,
        Edit = 2,
        FullAccess = 63
    }
}
