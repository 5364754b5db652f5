using System.Data;

namespace Pims.Dal
{
    /// <summary>A connection with one transaction: opened for a user, rolled back, or committed on close.</summary>
    public interface IDBUtil
    {
        IDbTransaction OpenConnection(string userId);
        void Rollback();
        /// <summary>Commits what was not rolled back and closes the connection.</summary>
        void CloseConnection();

        /// <summary>Runs the query (in the transaction, when one is given) and loads its rows into the table.</summary>
        void Fill(Renraro.Data.SqlBuilder sql, DataTable table, IDbTransaction transaction = null);
    }
}
