using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class ContentStore
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
    }
}
