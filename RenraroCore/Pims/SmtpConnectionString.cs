using Duende.IdentityModel.Client;

namespace Pims
{
    /// <summary>The parts of an SMTP connection kept in a remote connection's ConnectionInfo: the client API shows and edits them, the mail clients send through them.</summary>
    public class SmtpConnectionString
    {
        public string Host { get; set; }
        public int Port { get; set; } = 587;
        public bool UseSSL { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string AuthUrl { get; set; }
        public string Scope { get; set; }
        public ClientCredentialStyle ClientCredentialStyle { get; set; } = ClientCredentialStyle.PostBody;
    }
}
