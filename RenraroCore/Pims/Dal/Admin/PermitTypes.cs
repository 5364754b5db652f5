using System;

namespace Pims.Dal.Admin
{
    /// <summary>Flags of a permit row (stored in UserPermits.Permissions).</summary>
    [Flags]
    public enum PermitTypes : byte
    {
        None = 0,
        Admin = 1,
        Enabled = 2
    }
}
