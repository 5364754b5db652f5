/*
 * Role type that adds nothing to UserRoleBase; its constructor passes all three arguments
 * unchanged to the base.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleExportRelatedSortOrders : UserRoleBase
    {
        public UserRoleExportRelatedSortOrders(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
