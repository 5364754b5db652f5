// Stand-in for the Norrovia host API: permission levels on pages.

namespace Norrovia.Security.UserManagement
{
    public enum PagePermissionLevels
    {
        None,
        Read,
        Edit
    }
}
