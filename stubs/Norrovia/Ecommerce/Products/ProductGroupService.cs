// Stand-in for the Norrovia host API: product groups and the shops they belong to, kept in memory by the stand-in host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Norrovia.Ecommerce.Shops;

namespace Norrovia.Ecommerce.Products
{
    public class ProductGroupService
    {
        private readonly ConcurrentDictionary<string, List<Shop>> shopsByGroup = new ConcurrentDictionary<string, List<Shop>>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<Shop> GetGroupShops(string groupId)
        {
            return groupId != null && shopsByGroup.TryGetValue(groupId, out var shops) ? shops.ToList() : Enumerable.Empty<Shop>();
        }

        public void AddGroupToShop(string groupId, Shop shop)
        {
            shopsByGroup.GetOrAdd(groupId, id => new List<Shop>()).Add(shop);
        }
    }
}
