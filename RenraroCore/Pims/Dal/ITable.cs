using System.Data;
using Pims.Api;
using Pims.Api.Queries;
using Pims.Dal.Stats;
using Pims.Dal.Update;

namespace Pims.Dal
{
    /// <summary>Runs queries on the items and saves the changes made to a query result.</summary>
    public interface ITable
    {
        /// <summary>Runs the query with the user's permits applied (SecurityHandling.Secure).</summary>
        PTable ExecuteQuery(PXmlQuery query)
#if NETFRAMEWORK
            ; // .NET Framework has no default interface members: Table gives these there.
#else
            => ExecuteQuery(query, SecurityHandling.Secure);
#endif

        PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling);

        PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling, IDbTransaction transaction);

        /// <summary>Runs the query unless the token is already cancelled.</summary>
        PTable ExecuteQuery(PXmlQuery query, SecurityHandling securityHandling, IDbTransaction transaction, System.Threading.CancellationToken token)
#if NETFRAMEWORK
            ;
#else
        {
            token.ThrowIfCancellationRequested();
            return ExecuteQuery(query, securityHandling, transaction);
        }
#endif

        /// <summary>The connection and transaction helper the table's work runs on.</summary>
        IDBUtil DBU { get; }

        void Update(PTable table, IDbTransaction transaction);


        /// <summary>Saves the table; itemIdMap maps the new rows' negative ids to the stored ids.</summary>
        void Update(PTable table, out ItemIdMap itemIdMap, out TableQueryStats stats, IDbTransaction transaction);
    }
}
