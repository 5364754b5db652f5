/*
 * A full user profile combining IUser and ICommonUserInfo with client settings, company defaults,
 * admin and super flags, password data, roles, groups, languages and password policy flags.
 * Editing rights are queried one language at a time, and language changes are checked against
 * another user's info.
 */
namespace Renraro.Model
{    public interface IUserExtended : IUser, ICommonUserInfo
    {
        bool CanEditNonLocalizableFeatures { get; set; }
        ClientSettings ClientSettings { get; }
        string DefaultCompany { get; set; }
        System.Guid DefaultInfoGroup { get; set; }
        string Description { get; set; }
        bool IsAdmin { get; }
        bool IsAdminOrSuper { get; }
        bool IsSuper { get; }
        string LanguageAlternative { get; }
        /// <summary>
        /// Write-only: it can be set but not read through this interface.
        /// </summary>
        string OverrideDefaultCompany { set; }
        string Password { get; set; }
        HashedPassword HashedPassword { get; set; }
        UserRoles Roles { get; set; }
        System.Collections.Generic.List<UserGroup> UserGroups { get; set; }
        System.Collections.Generic.List<UserLanguage> UserLanguages { get; set; }
        string WindowsDomainUser { get; set; }
        bool ChangePasswordRequired { get; set; }
        bool PasswordNeverExpires { get; set; }
        /// <summary>
        /// Not nullable, unlike LastLogon in IUser.
        /// </summary>
        System.DateTimeOffset PasswordLastChanged { get; set; }
        bool CanEditLanguage(string language);
        bool IsLanguagesChangedForSameUser(ICommonUserInfo compareUser);
    }
}
