using System;

namespace ImageStoreNET.Developer
{
    /// <summary>
    /// Raised before a file is converted to a format; Cancel keeps the original.
    /// </summary>
    public class IVBeforeConversionEventArgs : EventArgs
    {
        public int FileId { get; set; }

        public int ConversionFormatId { get; set; }

        public bool Cancel { get; set; }
    }
}
