using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleContentStoreCustomPages: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for custom content store pages; all logic lives in UserRoleBase.
        /// </summary>
        public UserRoleContentStoreCustomPages(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
