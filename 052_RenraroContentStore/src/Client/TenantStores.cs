using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class TenantStores
    {
        public Guid TenantId { get; set; }
        public ICollection<GetContentStoreBase> Stores { get; set; }
    }
}
