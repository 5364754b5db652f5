using System.Data;
using Npgsql;

namespace Pims.Dal
{
    /// <summary>A PostgreSQL connection with one transaction.</summary>
    public class DBUtil : DalBase, IDBUtil
    {
        private NpgsqlConnection connection;
        private NpgsqlTransaction transaction;

        public DBUtil(string connectionString) : base(connectionString)
        {
        }

        public string UserId { get; private set; }

        public IDbTransaction OpenConnection(string userId)
        {
            UserId = userId;
            connection = Open();
            transaction = connection.BeginTransaction();
            return transaction;
        }

        public void Rollback()
        {
            transaction?.Rollback();
            transaction?.Dispose();
            transaction = null;
        }

        public void Fill(Renraro.Data.SqlBuilder sql, DataTable table, IDbTransaction transaction = null)
        {
            var npgsqlTransaction = (NpgsqlTransaction)(transaction ?? this.transaction);
            NpgsqlConnection fillConnection = npgsqlTransaction?.Connection ?? Open();
            try
            {
                using (var command = new NpgsqlCommand(sql.ToString(), fillConnection, npgsqlTransaction))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                    table.Load(reader);
            }
            finally
            {
                if (npgsqlTransaction == null)
                    fillConnection.Dispose();
            }
        }

        public void CloseConnection()
        {
            transaction?.Commit();
            transaction?.Dispose();
            transaction = null;
            connection?.Dispose();
            connection = null;
        }
    }
}
