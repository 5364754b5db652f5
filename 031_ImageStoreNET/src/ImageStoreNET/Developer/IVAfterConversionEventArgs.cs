using System;

namespace ImageStoreNET.Developer
{
    /// <summary>
    /// Raised after a file was converted to a format.
    /// </summary>
    public class IVAfterConversionEventArgs : EventArgs
    {
        public int FileId { get; set; }

        public int ConversionFormatId { get; set; }

        public string ConvertedFile { get; set; }
    }
}
