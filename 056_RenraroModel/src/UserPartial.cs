/*
 * Partial view of a user with nullable fields, compared against a full User by EqualsUser. Only
 * id, name, email, active state, data language and interface culture take part. Date format,
 * notification, default section, section item and channel are ignored.
 */
using System;

namespace Renraro.Model
{
    public class UserPartial
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool? IsActive { get; set; }
        public UserInterfaceLanguage InterfaceLanguage { get; set; }
        public string DataLanguage { get; set; }
        public UserDateFormat? DateFormat { get; set; }
        public bool? SendEmailNotification { get; set; }
        public UserDefaultSection? DefaultSection { get; set; }
        public int? DefaultSectionItem { get; set; }
        public Guid? DefaultSectionChannel { get; set; }

        public UserPartial()
        {
        }

        public UserPartial(string id, string name, string email, bool? isActive, UserInterfaceLanguage interfaceLanguage, string dataLanguage, UserDateFormat? dateFormat, bool? sendEmailNotification, UserDefaultSection? defaultSection, int? defaultSectionItem, Guid? defaultSectionChannel)
        {
            Id = id;
            Name = name;
            Email = email;
            IsActive = isActive;
            InterfaceLanguage = interfaceLanguage;
            DataLanguage = dataLanguage;
            DateFormat = dateFormat;
            SendEmailNotification = sendEmailNotification;
            DefaultSection = defaultSection;
            DefaultSectionItem = defaultSectionItem;
            DefaultSectionChannel = defaultSectionChannel;
        }

        public bool EqualsUser(User user)
        {
            // Ids are matched case-insensitively first; a different id returns false without
            // checking anything else.
            if (string.Equals(this.Id, user?.Id, StringComparison.InvariantCultureIgnoreCase))
            {
                // Name, email and data language compare case-insensitively, so "Ann" equals "ann".
                if (string.Equals(this.Name, user?.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(this.Email, user.Email, StringComparison.InvariantCultureIgnoreCase) &&
                    (this.IsActive == user?.IsActive) &&
                    string.Equals(this.DataLanguage, user?.DataLanguage, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(this.InterfaceLanguage.Culture, user?.InterfaceLanguage.Culture)
                )
                {
                    return true;
                }

            }

            return false;
        }
    }
}
