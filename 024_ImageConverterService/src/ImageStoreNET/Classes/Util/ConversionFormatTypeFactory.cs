using System.IO;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>File extensions of the conversion format types.</summary>
    public static class ConversionFormatTypeFactory
    {
        /// <summary>
        /// The extension (with dot) a conversion to type gives; the source's own for the types that keep
        /// it, null for a type nothing can be converted to.
        /// </summary>
        public static string GetFormatExtension(ConversionFormatTypes type, FileInfo source)
        {
            switch (type)
            {
                case ConversionFormatTypes.Jpeg:
                    return ".jpg";
                case ConversionFormatTypes.Gif:
                    return ".gif";
                case ConversionFormatTypes.Png:
                    return ".png";
                case ConversionFormatTypes.Tiff:
                    return ".tif";
                case ConversionFormatTypes.Original:
                case ConversionFormatTypes.None:
                case ConversionFormatTypes.IDOL:
                case ConversionFormatTypes.Unknown:
                    return source.Extension;
                default:
                    return null;
            }
        }
    }
}
