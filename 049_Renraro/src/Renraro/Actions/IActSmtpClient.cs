/*
 * Bundles an IPSmtpClient with the sender MailAddress and a flag for whether message bodies are
 * HTML.
 */
using System.Net.Mail;
using Renraro.Lib.Exceptions;
using Renraro.MailAPI;

namespace Renraro.Actions
{
    public interface IActSmtpClient
    {
        IPSmtpClient Client { get; }
        MailAddress FromAddress { get; }
        bool IsBodyHtml { get; }
    }
}
