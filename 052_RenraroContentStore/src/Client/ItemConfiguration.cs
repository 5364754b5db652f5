using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class ItemConfiguration
    {
        public string Name { get; set; }
        public int ItemId { get; set; }
        public int? QueryId { get; set; }
        public ICollection<string> Features { get; set; }
    }
}
