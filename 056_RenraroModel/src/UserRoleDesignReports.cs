using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleDesignReports: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for designing reports; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleDesignReports(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
