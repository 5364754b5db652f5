using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// The image list of a page property: its page, layout, shown metadata and images.
    /// </summary>
    [Serializable]
    public class ImageList
    {
        public int Id { get; set; }

        public string SystemName { get; set; }

        public int PageId { get; set; }

        public int WorkPageId { get; set; }

        public int PageDefinitionId { get; set; }

        public int Columns { get; set; }

        public int Rows { get; set; }

        public byte Thumbnail { get; set; }

        public List<int> MetaDataIds { get; set; } = new List<int>();

        public List<int> ImageIds { get; set; } = new List<int>();
    }
}
