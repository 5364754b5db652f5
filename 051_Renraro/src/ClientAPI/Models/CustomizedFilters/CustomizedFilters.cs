using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Api;

namespace Renraro.ClientAPI.Models.CustomizedFilters
{
    /// <summary>The customized filters of a filter feature, as a tree.</summary>
    public class CustomizedFilters
    {
        public int FeatureId { get; set; }

        public List<CustomizedFilter> Filters { get; set; } = new List<CustomizedFilter>();

        /// <summary>The filter kept as the item, at any depth (null when there is none).</summary>
        public CustomizedFilter FindFilter(int itemId) => find(Filters, itemId);

        private static CustomizedFilter find(IEnumerable<CustomizedFilter> filters, int itemId)
        {
            foreach (CustomizedFilter filter in filters)
            {
                CustomizedFilter found = filter.ItemId == itemId ? filter : find(filter.Children, itemId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Sorts the filters, and those under each, in their items' stored order.</summary>
        public void SortFiltersByOrder(PViewOrdering ordering) => sort(Filters, (x, y) => ordering.CompareItems(x.Row, y.Row));

        /// <summary>Sorts the filters, and those under each, by caption in the language's order.</summary>
        public void SortFiltersByValue(PViewOrdering ordering, string language) => sort(Filters, (x, y) => ordering.CompareValues(x.Caption, y.Caption, language));

        private static void sort(List<CustomizedFilter> filters, Comparison<CustomizedFilter> comparison)
        {
            List<CustomizedFilter> sorted = filters.OrderBy(f => f, Comparer<CustomizedFilter>.Create(comparison)).ToList();
            filters.Clear();
            filters.AddRange(sorted);
            foreach (CustomizedFilter filter in filters)
            {
                sort(filter.Children, comparison);
            }
        }
    }
}
