/*
 * Basic user account record with identity, contact, access type, last logon and language fields.
 * Validate throws on the first rule broken: an empty id, an id character other than a letter,
 * digit, underscore or hyphen, a missing interface language, an empty data language, or an AD user
 * set as a service user. UserGroupExtended reuses the static id-character rule.
 */
using Renraro.Localization;
using System;

namespace Renraro.Model
{
    public class User : UserAndGroupBaseEntity, IUser
    {
        public string Email { get; set; }
        public bool IsActive { get; set; }
        public bool FromAD { get; set; }
        public bool IsEditor { get; set; }
        /// <summary>
        /// Id stays null here, so Validate fails until an id is assigned.
        /// </summary>
        public User()
        {
            Name = "";
            Email = "";
        }

        public User(string id, string name, string email, bool isActive, bool fromAD, bool isEditor, UserAccessType accessType, DateTimeOffset? lastLogon, UserInterfaceLanguage interfaceLanguage, string dataLanguage)
        {
            Id = id;
            // Null name and email become empty strings; the other values are stored as given.
            Name = name ?? "";
            Email = email ?? "";
            IsActive = isActive;
            FromAD = fromAD;
            IsEditor = isEditor;
            AccessType = accessType;
            LastLogon = lastLogon;
            InterfaceLanguage = interfaceLanguage;
            DataLanguage = dataLanguage;
        }

        public virtual void Validate()
        {
            if (string.IsNullOrEmpty(Id))
            {
                throw new UserValidationException(LOC.TEXT(LOC.ID.ERR_IDCANNOTBEEMPTY));
            }

            // For example, "jo.doe" fails at the dot, and the exception carries the whole id.
            foreach (char c in Id)
            {
                if (!IsValidCharInUserId(c))
                {
                    throw new UserIdNotValidException(Id);
                }
            }


            if (InterfaceLanguage == null)
            {
                throw new UserValidationException(LOC.TEXT(LOC.ID.ERR_MANDATORYFIELD, LOC.TEXT(LOC.ID.USERSETTINGS_UIAPPEARAANCE)));
            }

            if (string.IsNullOrEmpty(DataLanguage))
            {
                throw new UserValidationException(LOC.TEXT(LOC.ID.ERR_MANDATORYFIELD, LOC.TEXT(LOC.ID.USERSETTINGS_RECORDDATALANGUAGE)));
            }

            if (FromAD && AccessType == UserAccessType.ServiceUser)
            {
                throw new UserValidationADUserAccessTypeException(LOC.TEXT(LOC.ID.ERR_AD_USERS_CANNOT_BE_SERVICE_USERS));
            }
        }
        public static bool IsValidCharInUserId(char c)
        {
            // IsLetter and IsDigit accept Unicode letters and digits, not only ASCII ones.
            return Char.IsLetter(c) || Char.IsDigit(c) || c=='_' || c=='-';
        }
        public UserAccessType AccessType { get; set; }
        public DateTimeOffset? LastLogon { get; set; }
        public UserInterfaceLanguage InterfaceLanguage { get; set; }
        public string DataLanguage { get; set; }
    }

    public class UserIdNotValidException : Exception
    {
        /// <summary>
        /// Holds the full rejected id; the constructor passes no message to Exception.
        /// </summary>
        public readonly string OffendingUserId;
        public UserIdNotValidException(string offendingUserId)
        {
            this.OffendingUserId = offendingUserId;
        }
    }
}
