using Npgsql;

namespace Pims.Dal
{
    /// <summary>
    /// Base of the data-access classes: holds the connection string and opens connections to the
    /// Renraro database (PostgreSQL).
    /// </summary>
    public abstract class DalBase
    {
        protected DalBase(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        protected NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
