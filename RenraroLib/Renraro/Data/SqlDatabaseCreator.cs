using System.Threading;
using Npgsql;

namespace Renraro.Data
{
    /// <summary>
    /// Creates databases on a server and tells what kind of server it is.
    /// </summary>
    public class SqlDatabaseCreator
    {
        private readonly string _serverConnectionString;
        private readonly CancellationToken _token;
        private ServerInfo _info;

        public SqlDatabaseCreator(string serverConnectionString, CancellationToken token)
        {
            _serverConnectionString = serverConnectionString;
            _token = token;
        }

        /// <summary>Read from the server at first use.</summary>
        public ServerInfo Info => _info ??= ReadInfo();

        public bool DatabaseExists(string databaseName)
        {
            using var connection = OpenServer();
            using var command = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @name", connection);
            command.Parameters.AddWithValue("name", databaseName);
            return command.ExecuteScalar() != null;
        }

        public void CreateDatabase(string databaseName)
        {
            using var connection = OpenServer();
            using var command = new NpgsqlCommand("CREATE DATABASE " + QuoteIdentifier(databaseName), connection);
            command.ExecuteNonQuery();
        }

        /// <summary>The server connection with the given database.</summary>
        public string ConnectionStringFor(string databaseName)
        {
            return new NpgsqlConnectionStringBuilder(_serverConnectionString) { Database = databaseName }.ConnectionString;
        }

        private NpgsqlConnection OpenServer()
        {
            var connection = new NpgsqlConnection(ConnectionStringFor("postgres"));
            connection.OpenAsync(_token).GetAwaiter().GetResult();
            return connection;
        }

        private ServerInfo ReadInfo()
        {
            using var connection = OpenServer();
            // Azure Database for PostgreSQL is the one server that defines the azure.extensions setting.
            using var command = new NpgsqlCommand("SELECT version(), current_setting('azure.extensions', true) IS NOT NULL", connection);
            using var reader = command.ExecuteReader();
            reader.Read();
            return new ServerInfo(reader.GetString(0), reader.GetBoolean(1));
        }

        private static string QuoteIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public class ServerInfo
        {
            public ServerInfo(string version, bool isOnAzure)
            {
                Version = version;
                IsOnAzure = isOnAzure;
            }

            public string Version { get; }
            public bool IsOnAzure { get; }
        }
    }
}
