using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetContentStore : GetContentStoreBase
    {
        public string Description { get; set; }
        public string Url { get; set; }
    }
}
