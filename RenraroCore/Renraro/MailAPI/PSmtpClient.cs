using System;
using System.Net;
using System.Net.Mail;
using Pims;

namespace Renraro.MailAPI
{
    /// <summary>Sends e-mails through an SMTP server.</summary>
    public class PSmtpClient : IPSmtpClient
    {
        private readonly SmtpConnectionString connection;

        public PSmtpClient(SmtpConnectionString connection)
        {
            this.connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public void SendEmail(string toAddresses, string subject, string body, bool isHtml, string ccAddresses, string bccAddresses, string replyTo, string[] attachmentPaths)
        {
            using var message = new MailMessage
            {
                From = FromAddress,
                Subject = subject,
                Body = body,
                IsBodyHtml = isHtml
            };
            addAddresses(message.To, toAddresses);
            addAddresses(message.CC, ccAddresses);
            addAddresses(message.Bcc, bccAddresses);
            addAddresses(message.ReplyToList, replyTo);
            foreach (string path in attachmentPaths ?? Array.Empty<string>())
                message.Attachments.Add(new Attachment(path));

            using var client = new SmtpClient(connection.Host, connection.Port) { EnableSsl = connection.UseSSL };
            if (!string.IsNullOrEmpty(connection.Username))
                client.Credentials = new NetworkCredential(connection.Username, connection.Password);
            client.Send(message);
        }

        /// <summary>The sender: the connection's from address, else its user name.</summary>
        public MailAddress FromAddress =>
            new MailAddress(string.IsNullOrEmpty(connection.FromAddress) ? connection.Username ?? "noreply@localhost" : connection.FromAddress, connection.FromName);

        private static void addAddresses(MailAddressCollection collection, string addresses)
        {
            foreach (string address in (addresses ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                collection.Add(address.Trim());
        }

        /// <summary>Sends a plain-text e-mail.</summary>
        public void SendEmail(string toAddresses, string subject, string body)
        {
            SendEmail(toAddresses, subject, body, false);
        }

        public void SendEmail(string toAddresses, string subject, string body, bool isHtml)
        {
            SendEmail(toAddresses, subject, body, isHtml, null, null, null, null);
        }
    }
}
