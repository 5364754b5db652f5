/*
 * Forwards whether the role is held directly, the groups it comes through, and the read-only state
 * to UserRoleBase.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleAccessRecycleBin : UserRoleBase
    {
        public UserRoleAccessRecycleBin(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(
            hasRoleDirectly, hasRoleViaGroups, readOnly)
        {
        }
    }
}
