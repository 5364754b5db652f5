using System;
using System.Net.Mail;
using Pims;
using Renraro.MailAPI;

namespace Renraro.Actions
{
    /// <summary>
    /// A mail client built from a remote connection's ConnectionInfo (an SMTP connection string).
    /// </summary>
    public class ActSmtpClient : IActSmtpClient
    {
        public ActSmtpClient(string connectionInfo)
        {
            if (!SmtpConnectionStringParser.TryParse(connectionInfo, out SmtpConnectionString connection))
                throw new FormatException("The SMTP connection has no valid Host, Port or EnableSsl.");
            Client = new PSmtpClient(connection);
            FromAddress = new MailAddress(string.IsNullOrEmpty(connection.FromAddress) ? connection.Username ?? "noreply@localhost" : connection.FromAddress, connection.FromName);
            IsBodyHtml = true;
        }

        public IPSmtpClient Client { get; }

        public MailAddress FromAddress { get; }

        public bool IsBodyHtml { get; }
    }
}
