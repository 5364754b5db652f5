/*
 * Interface extending ICommonUserInfo whose members are getters, except write-only
 * OverrideDefaultCompany, read-write DefaultInfoGroup and CanEditLanguage, which takes a language
 * string.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IUserInfo : ICommonUserInfo
    {
        string DefaultCompany { get; }
        /// <summary>
        /// Has no getter, so callers cannot read back the value they set.
        /// </summary>
        string OverrideDefaultCompany { set; }
        List<UserLanguage> UserLanguages { get; }
        string LanguageAlternative { get; }
        bool CanEditNonLocalizableFeatures { get; }
        bool CanEditLanguage(string language);
        ClientSettings ClientSettings { get; }
        Guid DefaultInfoGroup { get; set; }

        bool FromAD { get; }
        bool IsEditor { get; }
        bool IsAdmin { get; }
        bool IsSuper { get; }
        bool IsAdminOrSuper { get; }
    }
}
