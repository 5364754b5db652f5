/*
 * Adds no logic; its constructor hands the three role arguments to UserRoleBase.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleAiIntegration : UserRoleBase
    {
        public UserRoleAiIntegration(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly)
        {
        }
    }
}
