using System.Globalization;
using Pims.Dal;

namespace Pims.Api.Queries
{
    /// <summary>A feature in a query's Select (Feature id=...): by name, by id, or a wildcard ("*", "**").</summary>
    public class PXmlSelectFeature
    {
        public PXmlSelectFeature(string id)
        {
            Id = id;
        }

        public PXmlSelectFeature(int featureId) : this(featureId.ToString(CultureInfo.InvariantCulture))
        {
        }

        /// <summary>The feature's name or id as written in the query.</summary>
        public string Id { get; }

        /// <summary>The feature the id names, once the query's features are resolved (UpdateFeatures).</summary>
        public ICFeature Feature { get; internal set; }

        public bool IsWildCard => Id == "*" || Id == "**";
    }
}
