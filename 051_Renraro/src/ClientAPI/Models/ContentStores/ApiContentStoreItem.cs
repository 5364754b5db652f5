using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ContentStore;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>An item configuration of a Content Store: the item (with the items below it) and the features it publishes.</summary>
    public class ApiContentStoreItem
    {
        public Guid? Id { get; set; }
        public Guid ContentStoreId { get; set; }
        public string Name { get; set; }
        public int ItemId { get; set; }
        public int? QueryId { get; set; }
        public List<string> Features { get; set; }

        public ApiContentStoreItem()
        {
        }

        public ApiContentStoreItem(Guid contentStoreId, GetItemConfiguration itemConfiguration)
        {
            Id = itemConfiguration.Id;
            ContentStoreId = contentStoreId;
            Name = itemConfiguration.Name;
            ItemId = itemConfiguration.ItemId;
            QueryId = itemConfiguration.QueryId;
            Features = itemConfiguration.Features?.ToList() ?? new List<string>();
        }
    }
}
