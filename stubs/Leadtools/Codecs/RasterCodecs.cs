// Stand-in for the Leadtools toolkit (not served): loads and saves raster images through Magick.NET.
using System;
using System.IO;
using ImageMagick;

namespace Leadtools.Codecs
{
    public class RasterCodecs : IDisposable
    {
        static readonly string[] TagProfiles = { "exif", "iptc", "8bim", "xmp" };

        /// <summary>
        /// Loads the Magick.NET engine. Under Mono it must load before GDI+ (libgdiplus): both bring
        /// GLib, and the engine's own copy fails once the system's is set up.
        /// </summary>
        public static void Startup()
        {
            MagickNET.Initialize();
        }

        public static void Shutdown()
        {
        }

        public CodecsOptions Options { get; } = new CodecsOptions();

        public RasterImage Load(string fileName)
        {
            return FromMagick(new MagickImage(fileName));
        }

        public RasterImage Load(Stream stream)
        {
            return FromMagick(new MagickImage(stream));
        }

        /// <summary>
        /// Writes the image in the given format and depth: 8 bits gives a palette (or grey) image,
        /// 24 bits drops the alpha channel, 32 bits keeps it.
        /// </summary>
        public void Save(RasterImage image, string fileName, RasterImageFormat format, int bitsPerPixel)
        {
            using (var output = (MagickImage)image.Image.Clone())
            {
                if (!Options.Save.Tags)
                {
                    foreach (string profile in TagProfiles)
                        output.RemoveProfile(profile);
                }
                if (!Options.Save.Comments)
                    output.RemoveAttribute("comment");

                if (bitsPerPixel <= 24 && output.HasAlpha)
                    output.Alpha(AlphaAction.Off);
                if (bitsPerPixel <= 8 && output.ColorType != ColorType.Grayscale)
                    output.Quantize(new QuantizeSettings { Colors = 1u << bitsPerPixel });

                output.Write(fileName, ToMagickFormat(format, output.Format));
            }
        }

        RasterImage FromMagick(MagickImage image)
        {
            if (!Options.Load.Tags)
            {
                foreach (string profile in TagProfiles)
                    image.RemoveProfile(profile);
            }
            if (!Options.Load.Comments)
                image.RemoveAttribute("comment");

            int bitsPerPixel;
            if (image.ColorType == ColorType.Grayscale || image.ColorType == ColorType.Palette || image.ColorType == ColorType.Bilevel)
                bitsPerPixel = 8;
            else if (image.HasAlpha)
                bitsPerPixel = 32;
            else if (Options.Load.InitAlpha)
            {
                image.Alpha(AlphaAction.Opaque);
                bitsPerPixel = 32;
            }
            else
                bitsPerPixel = 24;

            return new RasterImage(image, bitsPerPixel, FromMagickFormat(image.Format));
        }

        static RasterImageFormat FromMagickFormat(MagickFormat format)
        {
            switch (format)
            {
                case MagickFormat.Bmp:
                case MagickFormat.Bmp3:
                    return RasterImageFormat.Bmp;
                case MagickFormat.Gif:
                    return RasterImageFormat.Gif;
                case MagickFormat.Jpeg:
                case MagickFormat.Jpg:
                    return RasterImageFormat.Jpeg;
                case MagickFormat.Png:
                case MagickFormat.Png24:
                case MagickFormat.Png32:
                case MagickFormat.Png8:
                    return RasterImageFormat.Png;
                case MagickFormat.Tif:
                case MagickFormat.Tiff:
                    return RasterImageFormat.Tif;
                case MagickFormat.Pdf:
                    return RasterImageFormat.RasPdf;
                default:
                    return RasterImageFormat.Unknown;
            }
        }

        static MagickFormat ToMagickFormat(RasterImageFormat format, MagickFormat loaded)
        {
            switch (format)
            {
                case RasterImageFormat.Bmp: return MagickFormat.Bmp;
                case RasterImageFormat.Gif: return MagickFormat.Gif;
                case RasterImageFormat.Jpeg: return MagickFormat.Jpeg;
                case RasterImageFormat.Png: return MagickFormat.Png;
                case RasterImageFormat.Tif: return MagickFormat.Tiff;
                case RasterImageFormat.RasPdf: return MagickFormat.Pdf;
                default: return loaded;
            }
        }

        public void Dispose()
        {
        }
    }
}
