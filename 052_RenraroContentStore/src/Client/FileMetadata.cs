using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class FileMetadata
    {
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        public string SyncToken { get; set; }
        public PointOfInterest PointOfInterest { get; set; }
    }
}
