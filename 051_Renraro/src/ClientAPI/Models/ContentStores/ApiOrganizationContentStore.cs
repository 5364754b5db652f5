using System;
using Renraro.ContentStore;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>A Content Store an organization is linked to, with the organization's access to its categories.</summary>
    public class ApiOrganizationContentStore
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public CategoryAccess CategoryAccess { get; set; }
        public bool EnableCollections { get; set; }

        public ApiOrganizationContentStore()
        {
        }

        public ApiOrganizationContentStore(Guid id, string name, CategoryAccess categoryAccess, bool enableCollections)
        {
            Id = id;
            Name = name;
            CategoryAccess = categoryAccess;
            EnableCollections = enableCollections;
        }
    }
}
