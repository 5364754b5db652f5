/*
 * Role type whose constructor forwards the direct flag, granting groups and read-only flag to
 * UserRoleBase unchanged.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public class
        UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems : UserRoleBase
    {
        public UserRoleAccessSupplierPortalAndAcceptRejectSupplierItems(bool hasRoleDirectly,
            List<UserGroup> hasRoleViaGroups, bool readOnly) : base(hasRoleDirectly, hasRoleViaGroups, readOnly)
        {
        }
    }
}
