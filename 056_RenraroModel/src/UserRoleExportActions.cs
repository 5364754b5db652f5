using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleExportActions : UserRoleBase
    {
        /// <summary>
        /// Holds the role state for export actions; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleExportActions(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
