/*
 * Full admin view of a user, which adds password-policy, group, role, language and client-setting
 * fields to ApiUser. The constructor flattens a UserExtended, including values from its
 * GeneralClientSettings, into plain properties. ToDetailModel goes the other way: it rebuilds
 * groups, roles and languages, writes the setting values into a ClientSettings that the caller
 * passes in, and resolves the interface language. Group membership supplies the admin and super
 * flags used in the role conversion.
 */
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using FR = Renraro.Localization.LOC;
using Renraro.Localization;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUserExtended : ApiUser
    {
        public string Description { get; set; }

        /// <summary>
        /// The constructor does not fill this, so a user read from the model has a null Password;
        /// ToDetailModel only passes it on.
        /// </summary>
        public string Password { get; set; }

        public string WindowsDomainUser { get; set; }

        public string DefaultCompany { get; set; }

        public Guid? DefaultInfoGroup { get; set; }

        public bool CanEditNonLocalizableFeatures { get; set; }

        public List<ApiUserGroup> UserGroups { get; set; }

        public ApiUserRoles UserRoles { get; set; }

        public List<ApiUserLanguage> UserLanguages { get; set; }

        public UserDateFormat? DateFormat { get; set; }

        public bool SendEmailNotification { get; set; }

        public int ShowAlertsForHowLong { get; set; }

        public UserDefaultSection DefaultSection { get; set; }

        public int? DefaultSectionItem { get; set; }

        public Guid? DefaultSectionChannels { get; set; }

        public DateTimeOffset PasswordLastChanged { get; set; }

        public bool ChangePasswordRequired { get; set; }

        public bool PasswordNeverExpires { get; set; }

        public ApiUserExtended() { }

        /// <summary>
        /// base(userAdmin) fills the ApiUser fields first, so the lines below only add the extended
        /// ones.
        /// </summary>
        public ApiUserExtended(UserExtended userAdmin) : base(userAdmin)
        {
            Description = userAdmin.Description;
            Email = userAdmin.Email;
            WindowsDomainUser = userAdmin.WindowsDomainUser;
            DefaultCompany = userAdmin.DefaultCompany;
            DefaultInfoGroup = userAdmin.DefaultInfoGroup;
            CanEditNonLocalizableFeatures = userAdmin.CanEditNonLocalizableFeatures;

            //Password policy
            PasswordLastChanged = userAdmin.PasswordLastChanged;
            ChangePasswordRequired = userAdmin.ChangePasswordRequired;
            PasswordNeverExpires = userAdmin.PasswordNeverExpires;

            //User Groups
            UserGroups = userAdmin.UserGroups.Select(x => new ApiUserGroup(x)).ToList();

            // Roles
            UserRoles = new ApiUserRoles(userAdmin.Roles);

            // User Language
            UserLanguages = userAdmin.UserLanguages.Select(x => new ApiUserLanguage(x)).ToList();

            //Settings
            DateFormat = userAdmin.ClientSettings.GeneralClientSettings.DateFormat;
            SendEmailNotification = userAdmin.ClientSettings.GeneralClientSettings.SendEmailNotification;
            DefaultSection = userAdmin.ClientSettings.GeneralClientSettings.DefaultSection;
            DefaultSectionItem = userAdmin.ClientSettings.GeneralClientSettings.DefaultSectionItem;
            DefaultSectionChannels = userAdmin.ClientSettings.GeneralClientSettings.DefaultSectionChannel;
        }

        /// <summary>
        /// existingClientSettings must not be null. Its GeneralClientSettings is overwritten in
        /// place, and the returned UserExtended is built without it, so the setting changes live
        /// only in the object the caller passed.
        /// </summary>
        public UserExtended ToDetailModel(ClientSettings existingClientSettings)
        {
            List<UserGroup> userGroups = null;
            // A null UserGroups or UserLanguages stays null in the model instead of becoming an
            // empty list.
            if (UserGroups != null)
            {
                userGroups = new List<UserGroup>(UserGroups.Select(x => x.ToModel()));
            }

            List<UserLanguage> userLanguages = null;
            if (UserLanguages != null)
            {
                userLanguages = new List<UserLanguage>(UserLanguages.Select(x => x.ToModel(Id)));
            }

            // These writes happen before the interface-language check below, so an unknown
            // language throws after existingClientSettings has already been changed.
            existingClientSettings.GeneralClientSettings.DateFormat = DateFormat;
            existingClientSettings.GeneralClientSettings.SendEmailNotification = SendEmailNotification;
            existingClientSettings.GeneralClientSettings.DefaultSection = DefaultSection;
            existingClientSettings.GeneralClientSettings.DefaultSectionItem = DefaultSectionItem;
            existingClientSettings.GeneralClientSettings.DefaultSectionChannel = DefaultSectionChannels;

            // The admin and super flags come from the converted group list, so they follow the
            // groups sent by the client; a null UserRoles gives null roles.
            UserRoles userRoles = UserRoles?.ToModel(UserGroup.IsAdmins(userGroups), UserGroup.IsSuperUsers(userGroups));

            UserInterfaceLanguage uiLanguage;
            // InterfaceLanguage is lowercased without a null check, so it is required here. A
            // culture missing from UserInterfaceLanguage.List throws a localized
            // UserValidationException that names it.
            if (!UserInterfaceLanguage.List.TryGetValue(InterfaceLanguage.ToLower(), out uiLanguage))
            {
                throw new UserValidationException(FR.TEXT(FR.ID._3378205_interface_language_does_not_exist_in_database, InterfaceLanguage));
            }

            // The password-policy values are not constructor arguments, so they are set through
            // the object initializer.
            return new UserExtended(Id, Name, Description, Password, Email, WindowsDomainUser, IsActive,
                DefaultCompany, DefaultInfoGroup, FromAD, CanEditNonLocalizableFeatures, IsEditor, userGroups, userRoles, userLanguages,
                AccessType, LastLogon, uiLanguage, DataLanguage)
            { PasswordLastChanged = PasswordLastChanged, ChangePasswordRequired = ChangePasswordRequired, PasswordNeverExpires = PasswordNeverExpires };
        }
    }
}
