using System;

namespace ImageStoreNET.CMS
{
    /// <summary>Raised after a conversion: a listener may point OutputFilename at another file.</summary>
    public class IVAfterConversionEventArgs : EventArgs
    {
        public string InputFilename { get; set; }

        public string OutputFilename { get; set; }

        public int ConversionFormatId { get; set; }
    }
}
