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
            var client = new PSmtpClient(connection);
            Client = client;
            FromAddress = client.FromAddress;
            IsBodyHtml = true;
        }

        public IPSmtpClient Client { get; }

        public MailAddress FromAddress { get; }

        public bool IsBodyHtml { get; }
    }
}
