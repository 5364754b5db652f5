using System;
using System.Collections.Generic;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>An organization of the Content Store with the stores it is linked to.</summary>
    public class ApiContentStoreOrganization
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public List<ApiOrganizationContentStore> ContentStores { get; set; } = new List<ApiOrganizationContentStore>();

        public ApiContentStoreOrganization()
        {
        }

        public ApiContentStoreOrganization(Guid? id, string name, List<ApiOrganizationContentStore> contentStores)
        {
            Id = id;
            Name = name;
            ContentStores = contentStores;
        }
    }
}
