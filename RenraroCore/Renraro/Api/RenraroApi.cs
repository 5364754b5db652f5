using Pims;

namespace Renraro.Api
{
    /// <summary>The Renraro API on one session.</summary>
    public class RenraroApi : IRenraroApiEx
    {
        public RenraroApi(ISesInfo sesInfo)
        {
            SesInfo = sesInfo;
        }

        public ISesInfo SesInfo { get; }

        /// <summary>The session the API works on.</summary>
        public ISesInfo Connection => SesInfo;

        public Pims.Api.PTable ExecuteQuery(string query, Pims.Dal.SecurityHandling securityHandling = Pims.Dal.SecurityHandling.Secure, System.Data.IDbTransaction transaction = null)
            => SesInfo.DAL.Table.ExecuteQuery(new Pims.Api.Queries.PXmlQuery(System.Xml.Linq.XDocument.Parse(query)), securityHandling, transaction);

        /// <summary>Runs an XML query on the items and returns the result as XML (Result/Item/Value).</summary>
        public string ExecuteQueryAsXml(string query, Pims.Dal.SecurityHandling securityHandling)
        {
            var table = SesInfo.DAL.Table.ExecuteQuery(new Pims.Api.Queries.PXmlQuery(System.Xml.Linq.XDocument.Parse(query)), securityHandling);
            return Pims.Api.PTableXml.ToXml(table).ToString();
        }
    }
}
