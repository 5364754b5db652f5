using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class Organization
    {
        public string Name { get; set; }
        public ICollection<OrganizationContentStore> ContentStores { get; set; }
    }
}
