using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
	public class UserRoleManageSupplierSettings : UserRoleBase
	{
        /// <summary>
        /// Holds the role state for managing supplier settings; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleManageSupplierSettings(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
