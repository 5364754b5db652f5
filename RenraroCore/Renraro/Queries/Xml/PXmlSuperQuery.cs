using System.Collections.Generic;
using Pims.Api.Queries;

namespace Renraro.Queries.Xml
{
    /// <summary>A query per base feature, run together for a structured report (e.g. a catalog).</summary>
    public class PXmlSuperQuery
    {
        public Dictionary<int, PXmlQuery> QueriesByBaseFeatureId { get; } = new Dictionary<int, PXmlQuery>();
    }
}
