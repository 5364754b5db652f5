using ImageStoreNET.Classes.Data;

namespace ImageStoreNET.Classes.Util
{
    /// <summary>
    /// Maps an image format name ("jpg", "gif", "png") to its conversion format type.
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
    }
}
