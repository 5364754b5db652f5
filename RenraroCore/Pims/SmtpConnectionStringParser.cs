using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Duende.IdentityModel.Client;

namespace Pims
{
    /// <summary>
    /// Reads and writes an SMTP connection's ConnectionInfo, "Host=...;Port=...;EnableSsl=...;
    /// UserName=...;Password=...;From=...;FromName=...;ClientId=...;ClientSecret=...;AuthUrl=...;
    /// Scope=...;ClientCredentialStyle=..." (the keys the Application Server's mail client reads
    /// come first). Values must not hold ';'.
    /// </summary>
    public static class SmtpConnectionStringParser
    {
        public static bool TryParse(string connectionInfo, out SmtpConnectionString smtpConnectionString)
        {
            smtpConnectionString = null;
            if (string.IsNullOrWhiteSpace(connectionInfo))
            {
                return false;
            }
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in connectionInfo.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                {
                    values[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
                }
            }
            if (!values.TryGetValue("Host", out string host) || string.IsNullOrWhiteSpace(host))
            {
                return false;
            }
            var result = new SmtpConnectionString { Host = host };
            if (values.TryGetValue("Port", out string port))
            {
                if (!int.TryParse(port, NumberStyles.Integer, CultureInfo.InvariantCulture, out int portNumber)) return false;
                result.Port = portNumber;
            }
            if (values.TryGetValue("EnableSsl", out string ssl))
            {
                if (!bool.TryParse(ssl, out bool useSsl)) return false;
                result.UseSSL = useSsl;
            }
            result.Username = values.GetValueOrDefault("UserName");
            result.Password = values.GetValueOrDefault("Password");
            result.FromAddress = values.GetValueOrDefault("From");
            result.FromName = values.GetValueOrDefault("FromName");
            result.ClientId = values.GetValueOrDefault("ClientId");
            result.ClientSecret = values.GetValueOrDefault("ClientSecret");
            result.AuthUrl = values.GetValueOrDefault("AuthUrl");
            result.Scope = values.GetValueOrDefault("Scope");
            if (values.TryGetValue("ClientCredentialStyle", out string style) && Enum.TryParse(style, out ClientCredentialStyle credentialStyle))
            {
                result.ClientCredentialStyle = credentialStyle;
            }
            smtpConnectionString = result;
            return true;
        }

        public static string ToConnectionString(SmtpConnectionString connection)
        {
            var parts = new List<(string Key, string Value)>
            {
                ("Host", connection.Host),
                ("Port", connection.Port.ToString(CultureInfo.InvariantCulture)),
                ("EnableSsl", connection.UseSSL.ToString()),
                ("UserName", connection.Username),
                ("Password", connection.Password),
                ("From", connection.FromAddress),
                ("FromName", connection.FromName),
                ("ClientId", connection.ClientId),
                ("ClientSecret", connection.ClientSecret),
                ("AuthUrl", connection.AuthUrl),
                ("Scope", connection.Scope),
                ("ClientCredentialStyle", connection.ClientCredentialStyle.ToString())
            };
            return string.Join(";", parts.Where(p => !string.IsNullOrEmpty(p.Value)).Select(p => p.Key + "=" + p.Value));
        }
    }
}
