/*
 * Full user account that adds description, password fields, defaults, client settings, groups,
 * roles and per-language edit rights to User. Admin and super-user status come from group
 * membership and are cached on first read; they widen IsEditor and CanEditNonLocalizableFeatures.
 * Validate checks languages and the service account rule before the base checks.
 * IsLanguagesChangedForSameUser compares language settings with another user view. Every exception
 * type here derives from UserValidationException, so one catch covers them.
 */
using Renraro.Localization;
using Renraro.Model.Search;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Renraro.Model
{
    public class UserExtended : User, IUserExtended
    {
        public string Description { get; set; }
        public string Password { get; set; }
        public string OldHashedPassword { get; set; }
        public HashedPassword HashedPassword { get; set;}
        public DateTimeOffset PasswordLastChanged { get; set; }
        public bool ChangePasswordRequired { get; set; }
        public bool PasswordNeverExpires { get; set; }
        public string WindowsDomainUser { get; set; }
        private string _defaultCompany;
        public string DefaultCompany
        {
            // Once an override is set through OverrideDefaultCompany, it hides the stored company.
            // The setter changes only the stored value, so assigning DefaultCompany has no visible
            // effect while an override exists.
            get => _overrideDefaultCompany ?? _defaultCompany;
            set => _defaultCompany = value;
        }

        public Guid DefaultInfoGroup { get; set; }
        private ClientSettings _clientSettings;
        public ClientSettings ClientSettings {
            // Created on first read, so the getter never returns null.
            get => _clientSettings ?? (_clientSettings = new ClientSettings());
            set => _clientSettings = value;
        }
        public List<UserGroup> UserGroups { get; set; }
        public UserRoles Roles { get; set; }
        public List<UserLanguage> UserLanguages { get; set; }

        public UserExtended()
        {
            // The parameterless constructor starts with empty group and language lists, an active
            // ClientUser, and empty password, email and company; Roles stays null.
            UserGroups = new List<UserGroup>();
            UserLanguages = new List<UserLanguage>();
            Password = "";
            Email = "";
            IsActive = true;
            AccessType = UserAccessType.ClientUser;
            DefaultCompany = "";
        }

        /// <summary>
        /// Json.NET picks this constructor when deserializing. It takes the stored hashed
        /// passwords, while the public overload below takes a plain password.
        /// </summary>
        [JsonConstructor]
        public UserExtended(string id, string name, string description, HashedPassword hashedPassword, string oldHashedPassword,
            string email, string windowsDomainUser, bool isActive, string defaultCompany, Guid? defaultInfoGroup, bool fromAD,
            bool _canEditNonLocalizableFeatures,
            bool isEditor, List<UserGroup> userGroups, UserRoles userRoles, List<UserLanguage> userLanguages,
            UserAccessType accessType, DateTimeOffset? lastLogon, UserInterfaceLanguage interfaceLanguage, string dataLanguage
            ) : this(id, name, description, email, windowsDomainUser, isActive, defaultCompany, defaultInfoGroup, fromAD,
                _canEditNonLocalizableFeatures,
                isEditor, userGroups, userRoles, userLanguages, accessType, lastLogon, interfaceLanguage, dataLanguage)
        {
            HashedPassword = hashedPassword;
            OldHashedPassword = oldHashedPassword;
        }
      
        /// <summary>
        /// Constructor only for make possible to read from the client and fill Password.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="password"></param>
        /// <param name="email"></param>
        /// <param name="windowsDomainUser"></param>
        /// <param name="isActive"></param>
        /// <param name="defaultCompany"></param>
        /// <param name="defaultInfoGroup"></param>
        /// <param name="fromAD"></param>
        /// <param name="_canEditNonLocalizableFeatures"></param>
        /// <param name="isEditor"></param>
        /// <param name="userGroups"></param>
        /// <param name="userRoles"></param>
        /// <param name="userLanguages"></param>
        /// <param name="accessType"></param>
        /// <param name="lastLogon"></param>
        /// <param name="interfaceLanguage"></param>
        /// <param name="dataLanguage"></param>
        public UserExtended(string id, string name, string description, string password, 
            string email, string windowsDomainUser, bool isActive, string defaultCompany, Guid? defaultInfoGroup, bool fromAD,
            bool _canEditNonLocalizableFeatures,
            bool isEditor, List<UserGroup> userGroups, UserRoles userRoles, List<UserLanguage> userLanguages,
            UserAccessType accessType, DateTimeOffset? lastLogon, UserInterfaceLanguage interfaceLanguage, string dataLanguage
        ) : this(id, name, description, email, windowsDomainUser, isActive, defaultCompany, defaultInfoGroup, fromAD,
                _canEditNonLocalizableFeatures,
                isEditor, userGroups, userRoles, userLanguages, accessType, lastLogon, interfaceLanguage, dataLanguage)
        {
            Password = password;
        }

        /// <summary>
        /// Shared by both public constructors. A null domain user and a null company become empty
        /// strings, and a null info group becomes Guid.Empty. Groups, roles and languages are
        /// stored as passed, possibly null.
        /// </summary>
        private UserExtended(string id, string name, string description,
            string email, string windowsDomainUser, bool isActive, string defaultCompany, Guid? defaultInfoGroup, bool fromAD,
            bool _canEditNonLocalizableFeatures,
            bool isEditor, List<UserGroup> userGroups, UserRoles userRoles, List<UserLanguage> userLanguages,
            UserAccessType accessType, DateTimeOffset? lastLogon, UserInterfaceLanguage interfaceLanguage, string dataLanguage
        ) : base(id, name, email, isActive, fromAD, isEditor, accessType, lastLogon, interfaceLanguage, dataLanguage)
        {
            Description = description;
            WindowsDomainUser = windowsDomainUser ?? "";
            DefaultCompany = defaultCompany ?? "";
            DefaultInfoGroup = defaultInfoGroup ?? Guid.Empty;
            canEditNonLocalizableFeatures = _canEditNonLocalizableFeatures;
            UserGroups = userGroups;
            Roles = userRoles;
            UserLanguages = userLanguages;
        }
        [JsonIgnore]
        public bool IsRenraroUser => true;
        [JsonIgnore]
        public bool IsOrganizationUser => false;
        [JsonIgnore]
        public IUserExtended UserInfo => this;
        [JsonIgnore]
        public IOrganizationUserInfo OrganizationUserInfo => throw new InvalidOperationException($"Can't access {nameof(OrganizationUserInfo)} on a {nameof(Renraro)} {nameof(User)}");
        [JsonIgnore]
        public string UserId => base.Id;
        [JsonIgnore]
        public List<string> Languages => UserLanguages.Select(ul => ul.Language.Language).ToList();

        private bool canEditNonLocalizableFeatures; // IsAdmin or IsSuper can always do it.
        private string _overrideDefaultCompany;
        /// <summary>
        /// Null until IsAdmin first runs.
        /// </summary>
        private bool? _isAdmin;

        public string OverrideDefaultCompany
        {
            set => _overrideDefaultCompany = value; 
        }
        [JsonIgnore]
        public string LanguageAlternative => Languages.Skip( 1 ).FirstOrDefault() ?? Languages.First();

        /// <summary>
        /// Case-insensitive through ToUpper on both sides; a language with no entry, or one without
        /// CanEdit, gives false.
        /// </summary>
        public bool CanEditLanguage(string language) => UserLanguages.Any( ul => ul.Language.Language.ToUpper() == language.ToUpper() && ul.CanEdit );

        public override void Validate()
        {
            // Language rules run before base.Validate, so these exceptions can appear before id or
            // interface-language errors.
            if (UserLanguages == null || !UserLanguages.Any())
            {
                throw new UserValidationUserLanguagesException(LOC.TEXT(LOC.ID.ERR_NOLANGUAGESFORUSER, Id));
            }

            // A null DataLanguage matches no entry, so it is reported here as a data-language
            // error rather than by the base mandatory-field check.
            if (!UserLanguages.Any( l => l.Language.Language.Equals(DataLanguage, StringComparison.InvariantCultureIgnoreCase)))
            {
                throw new UserValidationDataLanguageException(LOC.TEXT(LOC.ID.ERR_DEFAULTLANGUAGE_NOT_IN_USERLANGUAGES));
            }

            // The account with id "ServiceAccount" must be a service user; base checks run
            // afterwards, so an empty id is reported by the base checks.
            if (string.Equals(Id, "ServiceAccount", StringComparison.InvariantCultureIgnoreCase) &&
                AccessType != UserAccessType.ServiceUser)
            {
                throw new UserValidationServiceAccountException(LOC.TEXT(LOC.ID.ERR_SERVICE_USER_MUST_BE_SERVICE_ACCOUNT));
            }
            base.Validate();
        }

        /// <summary>
        /// Hides User.IsEditor instead of overriding it. Code holding a User reference reads the
        /// stored flag, while this getter derives its value and ignores that flag.
        /// </summary>
        public new bool IsEditor
        {
            get 
            {
                // Admins, super users and users with the non-localizable flag count as editors.
                // Otherwise any editable language is enough, and a null language list gives false.
                if (CanEditNonLocalizableFeatures)
                {
                    return true;
                }
                else
                {
                    var userLanguages = this.UserLanguages;
                    if (userLanguages == null)
                    {
                        return false;
                    }
                    else
                    {
                        return (userLanguages.Any(ul => ul.CanEdit));
                    }
                   
                }
            }
        }
        [JsonIgnore]
        public bool IsAdmin => _isAdmin ?? (_isAdmin = UserGroup.IsAdmins(UserGroups)) == true;
        private bool? _isSuper;
        [JsonIgnore]
        public bool IsSuper => _isSuper ?? (_isSuper = UserGroup.IsSuperUsers(UserGroups)) == true;
        [JsonIgnore]
        public bool IsAdminOrSuper => IsAdmin || IsSuper;
        /// <summary>
        /// The getter also returns true for admins and super users, but the setter stores only the
        /// user's own flag, so setting false does not take that right away from them.
        /// </summary>
        public bool CanEditNonLocalizableFeatures {
            // just for preStore of the userExtended before save
            get { return canEditNonLocalizableFeatures || this.IsAdminOrSuper; }
            set { this.canEditNonLocalizableFeatures = value; } 
        }

        /// <summary>
        /// Returns false for a different user id, compared case-sensitively. Returns true if the
        /// data language, interface culture or set of languages differs. Language order is ignored,
        /// so ["EN","DE"] against ["DE","EN"] gives false.
        /// </summary>
        public bool IsLanguagesChangedForSameUser(ICommonUserInfo compareUser)
        {
            if (compareUser == null)
            {
                throw new ArgumentNullException(nameof(compareUser));
            }
            if (this.Id != compareUser.UserId)
            {
                return false;
            }
            if (this.DataLanguage != compareUser.DataLanguage)
            {
                return true;
            }

            if (this.InterfaceLanguage.Culture != compareUser.InterfaceLanguage.Culture)
            {
                return true;
            }

            if (this.Languages.Count != compareUser.Languages.Count ||
                this.Languages.Except(compareUser.Languages).Any())
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Base of all user validation exceptions in this file, carrying a localized message.
    /// </summary>
    public class UserValidationException : Exception
    {
        public UserValidationException(string message) : base(message)
        {
        }
    }

    public class UserValidationServiceAccountException : UserValidationException
    {
        public UserValidationServiceAccountException(string message) : base(message)
        {
        }
    }

    public class UserValidationADUserAccessTypeException : UserValidationException
    {
        public UserValidationADUserAccessTypeException(string message) : base(message)
        {
        }
    }
    public class UserValidationUserLanguagesException : UserValidationException
    {
        public UserValidationUserLanguagesException(string message) : base(message)
        {
        }
    }

    public class UserValidationDataLanguageException : UserValidationException
    {
        public UserValidationDataLanguageException(string message) : base(message)
        {
        }
    }

    public class UserValidationGroupException : UserValidationException
    {
        public UserValidationGroupException(string message) : base(message)
        {
        }
    }

    public class UserValidationInvalidPasswordException : UserValidationException
    {
        public UserValidationInvalidPasswordException(string message) : base(message)
        {
        }
    }

    public class UserValidationAdminInvalidAccessType : UserValidationException
    {
        public UserValidationAdminInvalidAccessType(string message) : base(message)
        {
        }
    }
}
