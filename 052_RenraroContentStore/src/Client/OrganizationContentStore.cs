using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class OrganizationContentStore
    {
        public Guid Id { get; set; }
        public CategoryAccess CategoryAccess { get; set; }
        public ICollection<int> Categories { get; set; }
        public bool EnableCollections { get; set; }
    }
}
