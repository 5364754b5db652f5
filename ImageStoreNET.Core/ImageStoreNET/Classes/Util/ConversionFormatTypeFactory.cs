using System.IO;
using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// Maps an image format name ("jpg", "gif", "png") to its conversion format type, and a
    /// conversion format type to the file extension it gives.
    /// </summary>
    public static class ConversionFormatTypeFactory
    {
        /// <summary>The fallback when the name is empty or unknown.</summary>
        public static ConversionFormatTypes GetConversionFormatType(string format, ConversionFormatTypes fallback)
        {
            switch ((format ?? "").Trim().TrimStart('.').ToLowerInvariant())
            {
                case "jpg":
                case "jpeg":
                    return ConversionFormatTypes.Jpeg;
                case "gif":
                    return ConversionFormatTypes.Gif;
                case "png":
                    return ConversionFormatTypes.Png;
                case "original":
                    return ConversionFormatTypes.Original;
            }
            return fallback;
        }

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
