using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleManageActions : UserRoleBase
    {
        /// <summary>
        /// Holds the role state for managing actions; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleManageActions(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
