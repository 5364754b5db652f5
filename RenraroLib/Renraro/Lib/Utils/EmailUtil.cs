using System.Net.Mail;

namespace Renraro.Lib.Utils
{
    /// <summary>E-mail address helpers.</summary>
    public static class EmailUtil
    {
        /// <summary>True for a single well-formed address (e.g. "a@b.com"); false for null, empty or display-name forms.</summary>
        public static bool IsValidEmailAddress(this string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return false;
            return MailAddress.TryCreate(address, out MailAddress parsed) && parsed.Address == address.Trim() && address.Contains('@') && parsed.Host.Contains('.');
        }
    }
}
