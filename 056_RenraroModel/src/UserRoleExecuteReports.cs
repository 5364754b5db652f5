using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleExecuteReports : UserRoleBase
    {
        /// <summary>
        /// Holds the role state for executing reports; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleExecuteReports(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
