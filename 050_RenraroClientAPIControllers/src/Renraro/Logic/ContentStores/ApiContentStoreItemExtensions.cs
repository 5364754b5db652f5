using System.Collections.Generic;
using Renraro.ClientAPI.Models.ContentStores;
using Renraro.ContentStore;

namespace Renraro.Logic.ContentStores
{
    /// <summary>Turns the API's item configuration into the Content Store's.</summary>
    public static class ApiContentStoreItemExtensions
    {
        public static ItemConfiguration ToModel(this ApiContentStoreItem item)
        {
            return new ItemConfiguration
            {
                Name = item.Name,
                ItemId = item.ItemId,
                QueryId = item.QueryId,
                Features = item.Features ?? new List<string>()
            };
        }
    }
}
