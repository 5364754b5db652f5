using System;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// One ordered file.
    /// </summary>
    [Serializable]
    public class ShoppingOrderItem
    {
        public int FileId { get; set; }

        public int ConversionFormatId { get; set; }
    }
}
