using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleManageSupplierWidgetsAndDashboards : UserRoleBase
    {
        /// <summary>
        /// Holds the role state for managing supplier widgets and dashboards; all logic lives in
        /// UserRoleBase.
        /// </summary>
        public UserRoleManageSupplierWidgetsAndDashboards(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
