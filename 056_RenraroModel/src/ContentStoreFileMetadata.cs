/*
 * Metadata for one stored file; only FileId is set at construction, and PointOfInterest stays null
 * until a point is assigned.
 */
using System;
using System.Drawing;

namespace Renraro.Model
{
    public class ContentStoreFileMetadata
    {
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public Point? PointOfInterest { get; set; }
        public string SyncToken { get; set; }

        public ContentStoreFileMetadata(Guid fileId)
        {
            FileId = fileId;
        }
    }
}
