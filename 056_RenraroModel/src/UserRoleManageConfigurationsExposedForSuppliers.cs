using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleManageConfigurationsExposedForSuppliers: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for managing configurations exposed for suppliers; all logic lives
        /// in UserRoleBase.
        /// </summary>
        public UserRoleManageConfigurationsExposedForSuppliers(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
