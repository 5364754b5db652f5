using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleExportViaReports: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for exporting via reports; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleExportViaReports(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
