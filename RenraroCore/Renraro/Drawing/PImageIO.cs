using System;

namespace Renraro.Drawing
{
    /// <summary>Image formats by name or file extension.</summary>
    public static class PImageIO
    {
        /// <summary>The format a name or extension ("jpg", ".png", "TIFF") stands for; Original for none or an unknown one.</summary>
        public static PImageFormat GetImageFormat(string format)
        {
            switch ((format ?? "").Trim().TrimStart('.').ToLowerInvariant())
            {
                case "jpg":
                case "jpeg": return PImageFormat.Jpeg;
                case "png": return PImageFormat.Png;
                case "gif": return PImageFormat.Gif;
                case "tif":
                case "tiff": return PImageFormat.Tiff;
                case "bmp": return PImageFormat.Bmp;
                case "webp": return PImageFormat.Webp;
                default: return PImageFormat.Original;
            }
        }

        public static string GetExtension(PImageFormat format)
        {
            return format switch
            {
                PImageFormat.Jpeg => "jpg",
                PImageFormat.Tiff => "tif",
                PImageFormat.Original => throw new ArgumentException("The original format has no extension of its own.", nameof(format)),
                _ => format.ToString().ToLowerInvariant()
            };
        }
    }
}
