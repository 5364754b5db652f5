using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    /// <summary>
    /// A named output format: type, size (0 = the source's), dpi, quality, aspect ratio to crop to
    /// (0 = none), ICC profile, sharpening and custom effects.
    /// </summary>
    public class ConversionFormat
    {
        public int ConversionFormatId { get; set; }

        public string Name { get; set; }

        public ConversionFormatTypes ConversionFormatType { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool KeepAspectRatio { get; set; }

        public int DPI { get; set; }

        public int CompressionQuality { get; set; }

        public decimal AspectRatio { get; set; }

        public string ICCProfile { get; set; }

        public bool UnsharpMask { get; set; }

        public List<ImageEffect> ImageEffects { get; set; }
    }
}
