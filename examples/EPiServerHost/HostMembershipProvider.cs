// Example host: the site's users, one name a line in users.txt of the working directory (read-only).
using System;
using System.IO;
using System.Linq;
using System.Web.Security;

namespace EPiServerHost
{
    public class HostMembershipProvider : MembershipProvider
    {
        private static string[] Users()
        {
            return File.Exists("users.txt") ? File.ReadAllLines("users.txt").Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() : new string[0];
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            if (!Users().Contains(username, StringComparer.OrdinalIgnoreCase))
                return null;
            return new MembershipUser(Name, username, username, username + "@localhost", null, null, true, false, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
        }

        public override bool ValidateUser(string username, string password) { return false; }
        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return 5; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int MinRequiredPasswordLength { get { return 1; } }
        public override int PasswordAttemptWindow { get { return 10; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override bool RequiresUniqueEmail { get { return false; } }
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { return 0; }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { return GetUser(providerUserKey as string, userIsOnline); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    }
}
