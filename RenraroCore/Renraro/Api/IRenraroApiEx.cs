using Pims;

namespace Renraro.Api
{
    /// <summary>The Renraro API on one session.</summary>
    public interface IRenraroApiEx
    {
        ISesInfo SesInfo { get; }

        /// <summary>Runs a query given as XML text (Query/Select/From/Where), in the transaction when one is given.</summary>
        Pims.Api.PTable ExecuteQuery(string query, Pims.Dal.SecurityHandling securityHandling = Pims.Dal.SecurityHandling.Secure, System.Data.IDbTransaction transaction = null);
    }
}
