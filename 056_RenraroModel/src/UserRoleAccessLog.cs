/*
 * Role type whose only code forwards its three arguments to UserRoleBase.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleAccessLog : UserRoleBase
    {
        public UserRoleAccessLog(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(
            hasRoleDirectly, hasRoleViaGroups, readOnly)
        {
        }
    }
}
