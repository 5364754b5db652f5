using System.Collections.Generic;

namespace Renraro.Model
{
    /// <summary>
    /// Combines two possible inputs (hasRoleViaGroup and hasRoleDirectlyForUser) into one Boolean value
    /// </summary>
    public class UserRoleContentStoreItemConfigurations: UserRoleBase
    {
        /// <summary>
        /// Holds the role state for content store item configurations; all logic lives in
        /// UserRoleBase.
        /// </summary>
        public UserRoleContentStoreItemConfigurations(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
