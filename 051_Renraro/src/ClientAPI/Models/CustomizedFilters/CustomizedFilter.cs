using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pims;
using Pims.Api;
using Pims.Dal;
using Pims.Sql;
using Renraro.ClientAPI.Models.Features;

namespace Renraro.ClientAPI.Models.CustomizedFilters
{
    /// <summary>
    /// A customized filter: a named query kept as an item of a filter feature (its selected
    /// features, where and having clauses), with the filters kept under it.
    /// </summary>
    public class CustomizedFilter
    {
        /// <summary>The item the filter is kept as (0 for a new filter).</summary>
        public int ItemId { get; set; }

        public string Caption { get; set; }

        public List<ApiFeature> Features { get; set; } = new List<ApiFeature>();

        public List<APIClause> Where { get; set; } = new List<APIClause>();

        public List<APIClause> Having { get; set; } = new List<APIClause>();

        public List<CustomizedFilter> Children { get; set; } = new List<CustomizedFilter>();

        /// <summary>The item's row the filter was read from.</summary>
        [JsonIgnore]
        public PRow Row { get; set; }

        public static CustomizedFilter CreateFrom(Pims.Dal.NamedQuery.NamedQuery namedQuery, PRow row, ISesInfo sesInfo)
        {
            var filter = new CustomizedFilter { ItemId = row.ItemID, Caption = namedQuery.DisplayName, Row = row };
            if (namedQuery.Query == null)
            {
                return filter;
            }
            filter.Features = namedQuery.Query.Select.Where(s => !s.IsWildCard)
                .Select(s => sesInfo.Cache.Features.GetCFeatureByNameOrId(s.Id))
                .Where(f => f != null)
                .Select(f => ApiFeature.FromCFeature(f, sesInfo)).ToList();
            filter.Where = namedQuery.Query.Where.Select(toApiClause).ToList();
            filter.Having = namedQuery.Query.Having.Select(toApiClause).ToList();
            return filter;
        }

        private static APIClause toApiClause(PClause clause)
        {
            return new APIClause { ElementType = clause.ElementType, Id = clause.Id, Operator = clause.Operator, Values = clause.Values };
        }
    }
}
