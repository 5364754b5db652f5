using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class ItemData
    {
        public int ItemId { get; set; }
        public string Feature { get; set; }
        public string Language { get; set; }
        public string Value { get; set; }
    }
}
