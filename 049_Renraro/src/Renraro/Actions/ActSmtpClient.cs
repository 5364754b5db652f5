using System.Net.Mail;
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
            SmtpConnectionString connection = SmtpConnectionString.Parse(connectionInfo);
            Client = new PSmtpClient(connection);
            FromAddress = new MailAddress(string.IsNullOrEmpty(connection.From) ? connection.UserName ?? "noreply@localhost" : connection.From);
            IsBodyHtml = true;
        }

        public IPSmtpClient Client { get; }

        public MailAddress FromAddress { get; }

        public bool IsBodyHtml { get; }
    }
}
