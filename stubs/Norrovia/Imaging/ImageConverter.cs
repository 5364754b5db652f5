// Stand-in for the Norrovia host API: helpers of the image converter.

using Norrovia.Imaging.ImageHandling;

namespace Norrovia.Imaging
{
    public static class ImageConverter
    {
        /// <summary>The file extension (with the dot) an output format is written with.</summary>
        public static string StringFromOutputFormat(OutputFormat format)
        {
            switch (format)
            {
                case OutputFormat.Png:
                    return ".png";
                case OutputFormat.Gif:
                    return ".gif";
                case OutputFormat.Tiff:
                    return ".tif";
                case OutputFormat.Bmp:
                    return ".bmp";
                case OutputFormat.WEBP:
                    return ".webp";
                default:
                    return ".jpg";
            }
        }
    }
}
