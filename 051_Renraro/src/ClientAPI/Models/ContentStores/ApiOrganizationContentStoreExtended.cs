using System;
using System.Collections.Generic;
using Renraro.ContentStore;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>A linked Content Store with its category tree, each category flagged active or not for the organization.</summary>
    public class ApiOrganizationContentStoreExtended : ApiOrganizationContentStore
    {
        public List<ApiContentStoreCategoryActiveStatus> Categories { get; set; } = new List<ApiContentStoreCategoryActiveStatus>();

        public ApiOrganizationContentStoreExtended()
        {
        }

        public ApiOrganizationContentStoreExtended(Guid id, string name, CategoryAccess categoryAccess, List<ApiContentStoreCategoryActiveStatus> categories, bool enableCollections)
            : base(id, name, categoryAccess, enableCollections)
        {
            Categories = categories;
        }
    }
}
