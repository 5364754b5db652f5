using System;

namespace ImageStoreNET.CMS
{
    /// <summary>
    /// Raised before a conversion: a listener may change the paths, or convert itself and set Handled.
    /// </summary>
    public class IVBeforeConversionEventArgs : EventArgs
    {
        public string InputFilename { get; set; }

        public string OutputFilename { get; set; }

        public int ConversionFormatId { get; set; }

        public bool Handled { get; set; }
    }
}
