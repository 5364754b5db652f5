// Stand-in for the Norrovia host API: data types of custom and system fields.

namespace Norrovia.Security.UserManagement.Common.CustomFields
{
    public enum Types
    {
        Text,
        Integer,
        Boolean,
        Date
    }
}
