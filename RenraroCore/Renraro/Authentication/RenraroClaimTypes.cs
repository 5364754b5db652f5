namespace Renraro.Authentication
{
    /// <summary>Claim names in the product's tokens.</summary>
    public static class RenraroClaimTypes
    {
        public const string UserId = "renraro_user_id";
        public const string IsAdmin = "renraro_admin";
        public const string IsSuper = "renraro_super";
        public const string IsRenraroUser = "renraro_user";
        public const string OrganizationUserId = "renraro_org_user_id";
        public const string SignInCodeValidId = "renraro_mfa_id";
        public const string TokenKind = "renraro_kind";
    }
}
