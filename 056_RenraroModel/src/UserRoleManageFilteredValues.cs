using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
	public class UserRoleManageFilteredValues : UserRoleBase
	{
        /// <summary>
        /// Holds the role state for managing filtered values; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleManageFilteredValues(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
