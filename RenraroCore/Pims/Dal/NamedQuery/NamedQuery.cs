using System.Xml.Linq;
using Pims.Api;
using Pims.Api.Queries;

namespace Pims.Dal.NamedQuery
{
    /// <summary>
    /// A query kept under a name as an item: the item's base value holds the name (String) and
    /// the query in storage form (Text).
    /// </summary>
    public class NamedQuery
    {
        public NamedQuery(string queryName, PXmlQuery query, int persistanceItemId)
        {
            QueryName = queryName;
            Query = query;
            PersistanceItemID = persistanceItemId;
        }

        public string QueryName { get; }

        public PXmlQuery Query { get; }

        /// <summary>The item the query is kept as (0 for one not saved yet).</summary>
        public int PersistanceItemID { get; }

        public string DisplayName => QueryName;

        /// <summary>Only a query with a name can be kept.</summary>
        public bool CanSave => Query != null && !string.IsNullOrWhiteSpace(QueryName);

        /// <summary>The named query an item keeps (no query when its value holds none).</summary>
        public static NamedQuery CreateFromPRow(PRow row)
        {
            var value = row.GetValue(row.FeatureBase) as ValueSingle;
            string text = value?.Text;
            PXmlQuery query = string.IsNullOrWhiteSpace(text) ? null : new PXmlQuery(XElement.Parse(text));
            return new NamedQuery(value?.String, query, row.ItemID);
        }
    }
}
