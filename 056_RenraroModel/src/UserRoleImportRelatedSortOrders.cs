/*
 * Adds no members of its own; its constructor forwards every argument, in order, straight to
 * UserRoleBase.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class UserRoleImportRelatedSortOrders : UserRoleBase
    {
        public UserRoleImportRelatedSortOrders(bool hasRoleDirectly, List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly) { }
    }
}
