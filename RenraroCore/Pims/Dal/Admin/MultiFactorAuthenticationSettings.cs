using System;
using System.Linq;
using Renraro.Model;

namespace Pims.Dal.Admin
{
    /// <summary>Multi-factor sign-in: where it is used and which SMTP connection sends the codes.</summary>
    public class MultiFactorAuthenticationSettings
    {
        public bool UseMultiFactorAuthenticationRenraroClient { get; set; }
        public bool UseMultiFactorAuthenticationSupplierPortal { get; set; }
        public Guid? SmtpConnectionId { get; set; }

        /// <summary>The SMTP connection the codes are sent through; throws when it is not configured.</summary>
        public SmtpConnectionString GetSmtpConnection(ICRemoteConnections remoteConnections)
        {
            if (SmtpConnectionId == null || remoteConnections == null || !remoteConnections.TryGetValue(SmtpConnectionId.Value, out ICRemoteConnection connection))
                throw new InvalidOperationException("No SMTP connection is configured for multi-factor authentication.");
            if (!SmtpConnectionStringParser.TryParse(connection.ConnectionInfo, out SmtpConnectionString smtpConnection))
                throw new FormatException("The SMTP connection for multi-factor authentication has no valid Host, Port or EnableSsl.");
            return smtpConnection;
        }
    }
}
