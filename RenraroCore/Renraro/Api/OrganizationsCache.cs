using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The organizations (suppliers) of the database, by id, as loaded.</summary>
    public class OrganizationsCache : IOrganizationsCache
    {
        private readonly Dictionary<int, IOrganization> byId;

        public OrganizationsCache(IEnumerable<IOrganization> organizations)
        {
            byId = organizations.Where(o => o.Id.HasValue).ToDictionary(o => o.Id.Value);
        }

        public IOrganization Get(int id) => byId.TryGetValue(id, out IOrganization organization) ? organization : null;

        public IOrganization GetBySupplierIdentifierItemId(int itemId) => byId.Values.FirstOrDefault(o => o.SupplierIdentifierItemId == itemId);
    }
}
