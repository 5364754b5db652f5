// Stand-in for the EPiServer CMS 5 host API: system permissions.
namespace EPiServer.Security
{
    public enum Permission
    {
        None,
        FullAccess
    }
}
