using System;

namespace Renraro.Authentication
{
    /// <summary>
    /// A user as the directory and the database both know it. Users are the same when their e-mails
    /// match (ignoring case); a user also equals its e-mail string.
    /// </summary>
    public class UserForAuthentication
    {
        public UserForAuthentication(string id, string email, string name)
        {
            ID = id;
            Email = email;
            Name = name;
        }

        public string ID { get; }
        public string Email { get; }
        public string Name { get; }

        public override bool Equals(object obj)
        {
            string email = obj is UserForAuthentication user ? user.Email : obj as string;
            return email != null && string.Equals(Email, email, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(Email ?? "");

        public override string ToString() => Email;
    }
}
