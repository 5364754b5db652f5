using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
	public class UserRoleManageOrganizationsAndOrganizationUsers : UserRoleBase
	{
        /// <summary>
        /// Holds the role state for managing organizations and their users; all logic lives in
        /// UserRoleBase.
        /// </summary>
        public UserRoleManageOrganizationsAndOrganizationUsers(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
