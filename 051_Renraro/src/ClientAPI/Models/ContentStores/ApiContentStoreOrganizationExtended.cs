using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.ContentStore;

namespace Renraro.ClientAPI.Models.ContentStores
{
    /// <summary>An organization of the Content Store with its stores and their category trees.</summary>
    public class ApiContentStoreOrganizationExtended
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public List<ApiOrganizationContentStoreExtended> ContentStores { get; set; } = new List<ApiOrganizationContentStoreExtended>();

        public ApiContentStoreOrganizationExtended()
        {
        }

        public ApiContentStoreOrganizationExtended(Guid? id, string name, List<ApiOrganizationContentStoreExtended> contentStores)
        {
            Id = id;
            Name = name;
            ContentStores = contentStores;
        }

        /// <summary>The organization as the Content Store keeps it: each store with the ids of the active categories.</summary>
        public Organization ToContentStoreModel()
        {
            return new Organization
            {
                Name = Name,
                ContentStores = (ContentStores ?? new List<ApiOrganizationContentStoreExtended>()).Select(s => new OrganizationContentStore
                {
                    Id = s.Id,
                    CategoryAccess = s.CategoryAccess,
                    EnableCollections = s.EnableCollections,
                    Categories = activeIds(s.Categories).ToList()
                }).ToList()
            };
        }

        private static IEnumerable<int> activeIds(IEnumerable<ApiContentStoreCategoryActiveStatus> categories)
        {
            foreach (ApiContentStoreCategoryActiveStatus category in categories ?? Enumerable.Empty<ApiContentStoreCategoryActiveStatus>())
            {
                if (category.Active)
                    yield return category.Id;
                foreach (int id in activeIds(category.Categories))
                    yield return id;
            }
        }
    }
}
