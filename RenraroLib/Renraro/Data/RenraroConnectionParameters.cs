using Npgsql;

namespace Renraro.Data
{
    /// <summary>
    /// The parts of a connection string: the database (InitialCatalog) and the server (DataSource).
    /// </summary>
    public class RenraroConnectionParameters
    {
        public RenraroConnectionParameters(string connectionString)
        {
            var builder = new NpgsqlConnectionStringBuilder(connectionString);
            InitialCatalog = builder.Database;
            DataSource = builder.Port == NpgsqlConnection.DefaultPort ? builder.Host : builder.Host + ":" + builder.Port;
        }

        public string InitialCatalog { get; }

        public string DataSource { get; }
    }
}
