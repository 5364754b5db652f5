namespace Renraro.MailAPI
{
    /// <summary>Sends e-mails.</summary>
    public interface IPSmtpClient
    {
        /// <summary>toAddresses: one or more addresses separated by ',' or ';'.</summary>
        void SendEmail(string toAddresses, string subject, string body, bool isHtml);

        /// <summary>As above, with optional Cc, Bcc and Reply-To addresses and attachment file paths (null = none).</summary>
        void SendEmail(string toAddresses, string subject, string body, bool isHtml, string ccAddresses, string bccAddresses, string replyTo, string[] attachmentPaths);
    }
}
