using System;
using System.Collections.Generic;
using System.Globalization;

namespace Renraro.MailAPI
{
    /// <summary>
    /// An SMTP connection as stored in a remote connection's ConnectionInfo:
    /// "Host=...;Port=...;EnableSsl=...;UserName=...;Password=...;From=...".
    /// </summary>
    public class SmtpConnectionString
    {
        public string Host { get; set; }
        public int Port { get; set; } = 25;
        public bool EnableSsl { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string From { get; set; }

        public static SmtpConnectionString Parse(string connectionInfo)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (connectionInfo ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            if (!values.TryGetValue("Host", out string host) || string.IsNullOrWhiteSpace(host))
                throw new FormatException("The SMTP connection has no Host.");
            var result = new SmtpConnectionString { Host = host };
            if (values.TryGetValue("Port", out string port))
                result.Port = int.Parse(port, CultureInfo.InvariantCulture);
            if (values.TryGetValue("EnableSsl", out string ssl))
                result.EnableSsl = bool.Parse(ssl);
            values.TryGetValue("UserName", out string user);
            values.TryGetValue("Password", out string password);
            values.TryGetValue("From", out string from);
            result.UserName = user;
            result.Password = password;
            result.From = from;
            return result;
        }
    }
}
