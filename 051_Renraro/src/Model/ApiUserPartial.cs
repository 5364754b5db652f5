using Renraro.Localization;
using System;

namespace Renraro.Model
{
    /// <summary>
    /// Used to partially update User
    /// </summary>
    public class ApiUserPartial
    {
        /// <summary>
        /// Empty constructor used for deserialization only
        /// </summary>
        public ApiUserPartial()
        {

        }

        /// <summary>
        /// ID (same as UserName in Renraro). ID and Email are options for getting a user
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Real name (displayed name) of the user
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Email address
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Active\Non-active
        /// </summary>
        public bool? IsActive { get; set; }

        /// <summary>
        /// User interface language
        /// </summary>
        public string InterfaceLanguage { get; set; }

        /// <summary>
        /// User data language
        /// </summary>
        public string DataLanguage { get; set; }

        /// <summary>
        /// User date format
        /// </summary>
        public UserDateFormat? DateFormat { get; set; }

        /// <summary>
        /// Indication if user should receive email notifications from Renraro
        /// </summary>
        public bool? SendEmailNotification { get; set; }

        /// <summary>
        /// User default section
        /// </summary>
        public UserDefaultSection? DefaultSection { get; set; }

        /// <summary>
        /// User default section item, if defined
        /// </summary>
        public int? DefaultSectionItem { get; set; }

        /// <summary>
        /// User default channel, if defined
        /// </summary>
        public Guid? DefaultSectionChannel { get; set; }

        /// <summary>
        /// Get user partial model
        /// </summary>
        /// <returns></returns>
        public UserPartial ToModel()
        {
            // Stays null when no language was sent, so the partial update leaves the interface
            // language unchanged.
            UserInterfaceLanguage ifaceLanguage = null;
            // The lookup key is lower-cased, e.g. "EN" is looked up as "en"; an unknown language
            // throws a validation error and no model is built.
            if (!string.IsNullOrEmpty(InterfaceLanguage) && !UserInterfaceLanguage.List.TryGetValue(InterfaceLanguage.ToLower(), out ifaceLanguage))
            {
                throw new UserValidationException(LOC.TEXT(LOC.ID.USER_INTERFACE_LANGUAGE_NOT_SUPPORTED, InterfaceLanguage));
            }
            return new UserPartial(Id, Name, Email, IsActive, ifaceLanguage, DataLanguage, DateFormat, SendEmailNotification, DefaultSection, DefaultSectionItem, DefaultSectionChannel);
        }
    }
}
