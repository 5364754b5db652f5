using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetItemConfiguration : ItemConfiguration
    {
        public Guid Id { get; set; }
    }
}
