using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetItemDataReference
    {
        public int ItemId { get; set; }
        public Guid? FileId { get; set; }
    }
}
