namespace Renraro.Model.AuditLog
{
    /// <summary>
    /// Explicit values from 0. New actions should take new numbers rather than reuse old ones.
    /// </summary>
    public enum AuditActionType
    {
        /// <summary>Represents an unspecified action type. Used when the action cannot be reliably classified.</summary>
        Undefined = 0,
        Create = 1,
        Update = 2,
        Delete = 3,
        Login = 4,
        Logout = 5,
        FailedLogin = 6,
        PasswordChange = 7,
        PasswordReset = 8,
        Activation = 9,
        Deactivation = 10,
        RoleChange = 11,
        PermissionChange = 12,
        GroupMembershipChange = 13
    }
}
