/*
 * API shape of a user that converts both ways with the domain User. The constructors copy a User's
 * fields and reduce its interface language to a culture string. ToModel looks that culture up
 * again to rebuild a User.
 */
using Renraro.Model;
using System;

namespace Renraro.ClientAPI.Models.Users
{
    public class ApiUser
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public bool IsActive { get; set; }

        public bool FromAD { get; set; }

        public bool IsEditor { get; set; }

        public UserAccessType AccessType { get; set; }

        public DateTimeOffset? LastLogon { get; set; }

        public string InterfaceLanguage { get; set; }

        public string DataLanguage { get; set; }

        public ApiUser() { }

        public ApiUser(User user) : this(user.Id, user.Name, user.Email, user.IsActive, user.FromAD, user.IsEditor, user.AccessType, user.LastLogon, user.InterfaceLanguage, user.DataLanguage) { }

        public ApiUser(string id, string name, string email, bool isActive, bool fromAD, bool isEditor, UserAccessType accessType, DateTimeOffset? lastLogon, UserInterfaceLanguage interfaceLanguage, string dataLanguage)
        {
            Id = id;
            Name = name;
            Email = email;
            IsActive = isActive;
            FromAD = fromAD;
            IsEditor = isEditor;
            AccessType = accessType;
            LastLogon = lastLogon;
            // interfaceLanguage must not be null, because its Culture is read here.
            InterfaceLanguage = interfaceLanguage.Culture;
            DataLanguage = dataLanguage;
        }

        public User ToModel()
        {
            UserInterfaceLanguage interfaceLanguage = null;
            // A null culture skips the lookup, so the rebuilt User gets a null interface language.
            // Otherwise the culture is lowercased before it is looked up in
            // UserInterfaceLanguage.List.
            if (InterfaceLanguage != null)
            {
                UserInterfaceLanguage.List.TryGetValue(InterfaceLanguage?.ToLower(), out interfaceLanguage);
            }

            return new User(Id, Name, Email, IsActive, FromAD, IsEditor, AccessType, LastLogon, interfaceLanguage, DataLanguage);
        }
    }
}
