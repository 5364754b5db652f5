using System;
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
            return tryCreate(address, out MailAddress parsed) && parsed.Address == address.Trim() && address.Contains("@") && parsed.Host.Contains(".");
        }

        // MailAddress.TryCreate is not in .NET Framework.
        private static bool tryCreate(string address, out MailAddress parsed)
        {
            try
            {
                parsed = new MailAddress(address);
                return true;
            }
            catch (FormatException)
            {
                parsed = null;
                return false;
            }
        }
    }
}
