/*
 * Role type that passes its direct flag, granting groups and read-only flag on to UserRoleBase.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleAuditLogging : UserRoleBase
    {
        public UserRoleAuditLogging(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(
            hasRoleDirectly, hasRoleViaGroups, readOnly)
        {
        }
    }
}
