using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleEditSchedules : UserRoleBase
    {
        /// <summary>
        /// Holds the role state for editing schedules; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleEditSchedules(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
