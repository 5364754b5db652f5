// Stand-in for the Norrovia host API: the value of a system field for one user.

namespace Norrovia.Security.UserManagement.Common.SystemFields
{
    public class SystemFieldValue
    {
        public SystemField SystemField { get; set; }

        public object Value { get; set; }
    }
}
