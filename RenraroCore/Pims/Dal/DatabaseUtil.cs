using System;
using System.Data;
using Npgsql;

namespace Pims.Dal
{
    /// <summary>Runs database work in one transaction.</summary>
    public static class DatabaseUtil
    {
        /// <summary>
        /// Runs the work in the given transaction, or, when none is given, in a new one on the
        /// connection string that is committed when the work returns and rolled back when it throws.
        /// </summary>
        public static void UpdateDatabase(string connectionString, IDbTransaction transaction, Action<IDbTransaction> work)
        {
            if (transaction != null)
            {
                work(transaction);
                return;
            }
            using var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            using NpgsqlTransaction own = connection.BeginTransaction();
            work(own);
            own.Commit();
        }
    }
}
