using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleContentStoreUsersAndOrganizations: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for content store users and organizations; all logic lives in
        /// UserRoleBase.
        /// </summary>
        public UserRoleContentStoreUsersAndOrganizations(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
