using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetContentStoreBase
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int? CategoryFeatureId { get; set; }
    }
}
