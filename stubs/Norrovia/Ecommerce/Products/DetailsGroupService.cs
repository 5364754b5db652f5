// Stand-in for the Norrovia host API: asset groups, kept in memory by the stand-in host.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products
{
    public class DetailsGroupService
    {
        private readonly ConcurrentDictionary<int, DetailsGroup> groups = new ConcurrentDictionary<int, DetailsGroup>();

        public DetailsGroup GetById(int id)
        {
            return groups.TryGetValue(id, out var group) ? group : null;
        }

        public void Save(DetailsGroup group)
        {
            groups[group.Id] = group;
        }
    
        public IEnumerable<DetailsGroup> GetGroups()
        {
            return groups.Values.OrderBy(group => group.Id).ToList();
        }

        /// <summary>The host's instance (Services.DetailsGroups).</summary>
        public static DetailsGroupService Current => Norrovia.Ecommerce.Services.DetailsGroups;
}
}
