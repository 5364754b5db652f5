/*
 * Kinds of entity an audit entry can concern, explicitly numbered 0 to 5.
 */
namespace Renraro.Model.AuditLog
{
    public enum AuditEntityType
    {
        User = 0,
        Session = 1,
        OrganizationUser = 2,
        UserGroup = 3,
        System = 4,
        Authentication = 5,
        /// <summary>
        /// Alias of UserGroup, sharing its value 3; it is not a separate kind.
        /// </summary>
        Group = UserGroup
    }
}
