using Npgsql;

namespace Renraro.Data
{
    /// <summary>
    /// Connection to a database server (PostgreSQL, reached with Npgsql), built from the server and
    /// either the integrated login or a user name and password. The database itself is not part of it.
    /// </summary>
    public class ConString
    {
        private readonly NpgsqlConnectionStringBuilder _builder = new NpgsqlConnectionStringBuilder();

        public ConString(string server, bool integratedSecurity)
        {
            // Without a user name and password Npgsql logs in as the operating-system user, through
            // Kerberos/GSS where the server asks for it.
            SetServer(server);
        }

        public ConString(string server, string userName, string password)
        {
            SetServer(server);
            _builder.Username = userName;
            _builder.Password = password;
        }

        /// <summary>Seconds to wait for a connection.</summary>
        public int ConnectTimeout
        {
            get => _builder.Timeout;
            set => _builder.Timeout = value;
        }

        /// <summary>
        /// Optional, Mandatory or Strict (any case), mapped to the SSL modes Prefer, Require and VerifyFull.
        /// </summary>
        public string Encrypt
        {
            get => _encrypt;
            set
            {
                _encrypt = value;
                ApplySslMode();
            }
        }

        /// <summary>
        /// "True" accepts the server's certificate without verifying it, so Strict only requires TLS.
        /// </summary>
        public string TrustServerCertificate
        {
            get => _trustServerCertificate;
            set
            {
                _trustServerCertificate = value;
                ApplySslMode();
            }
        }

        public string ConnectionString => _builder.ConnectionString;

        public static explicit operator string(ConString conString)
        {
            return conString.ConnectionString;
        }

        public override string ToString()
        {
            return ConnectionString;
        }

        private string _encrypt;
        private string _trustServerCertificate;

        private void SetServer(string server)
        {
            // "host,port" as SQL Server writes it, or "host:port".
            var parts = server.Split(',', ':');
            _builder.Host = parts[0];
            if (parts.Length > 1) _builder.Port = int.Parse(parts[1]);
        }

        private void ApplySslMode()
        {
            bool trust = string.Equals(_trustServerCertificate, "True", System.StringComparison.OrdinalIgnoreCase);
            switch ((_encrypt ?? "Optional").ToLowerInvariant())
            {
                case "mandatory":
                    _builder.SslMode = SslMode.Require;
                    break;
                case "strict":
                    _builder.SslMode = trust ? SslMode.Require : SslMode.VerifyFull;
                    break;
                default:
                    _builder.SslMode = SslMode.Prefer;
                    break;
            }
        }
    }
}
