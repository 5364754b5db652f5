/*
 * Reads an image's size, bit depth, colour type and resolution from a file path or a stream,
 * choosing a reader by extension. WebP input only has its dimensions measured, with depth fixed at
 * 32 and colour type "Default". Extensions in SystemDrawingExtensions go through System.Drawing,
 * and everything else, including an empty extension, goes through XImage. Both decoded kinds feed
 * an overload of GetAttributesFromImage, which maps the pixel format or colour space to a shared
 * colour type name.
 */
using Norrovia.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Norrovia.Imaging.Providers.ImageGlueProviders
{
    public class ImageGlueImageAttributesProvider : ImageAttributesProvider
    {
        /// <summary>
        /// WebP is tested before the System.Drawing set, so it never takes that route.
        /// HorizontalResolution and VerticalResolution stay unset for WebP because only the
        /// dimensions are read.
        /// </summary>
        public override ImageAttributes GetAttributesFromFile(string filePath)
        {
            ImageAttributes imageAttributes = null;
            // Path.GetExtension returns the extension with its leading dot, or an empty string for
            // a path without one. An empty extension matches neither test below and falls through
            // to XImage.
            string extension = Path.GetExtension(filePath);
            if (".webp".Equals(extension, StringComparison.OrdinalIgnoreCase))
            {
                Size dimensions = WebP.ImageInfo.GetDimensions(filePath);
                imageAttributes = new ImageAttributes
                {
                    Size = dimensions,
                    ColorDepth = 32,
                    ColorType = "Default"
                };
            }
            else if (SystemDrawingExtensions.Contains(extension))
            {
                //it is faster to load them as System.Drawing.Image
                using (Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image image = Image.FromStream(stream, false, false))
                {
                    // The file is opened with FileShare.ReadWrite, so it can still be read while
                    // another process has it open for writing. Image.FromStream is called with
                    // image-data validation off, and its header supplies width, height, pixel
                    // format and resolution.
                    imageAttributes = GetAttributesFromImage(image);
                }
            }
            else
            {
                // Any other extension, for example ".psd" or none at all, is left for
                // XImage.FromFile to decode. The XImage is disposed once its attributes have been
                // copied out.
                using (var image = WebAlvetor.ImageGlue7.XImage.FromFile(filePath))
                {
                    imageAttributes = GetAttributesFromImage(image);
                }
            }
            return imageAttributes;
        }

        /// <summary>
        /// Reads from the stream's current position and leaves disposing the stream to the caller.
        /// The extension argument takes the place of a file name and picks the route in the same
        /// order as GetAttributesFromFile.
        /// </summary>
        public override ImageAttributes GetAttributesFromStream(Stream stream, string extension)
        {
            ImageAttributes imageAttributes = null;
            if (".webp".Equals(extension, StringComparison.OrdinalIgnoreCase))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    // The WebP dimensions are read from a byte array here, so the whole remaining
                    // stream is first copied into memory.
                    Size dimensions = WebP.ImageInfo.GetDimensions(memoryStream.ToArray());
                    imageAttributes = new ImageAttributes
                    {
                        Size = dimensions,
                        ColorDepth = 32,
                        ColorType = "Default"
                    };
                }
            }
            else if (SystemDrawingExtensions.Contains(extension))
            {
                //it is faster to load them as System.Drawing.Image
                using (Image image = Image.FromStream(stream, false, false))
                {
                    imageAttributes = GetAttributesFromImage(image);
                }
            }
            else
            {
                using (var image = WebAlvetor.ImageGlue7.XImage.FromStream(extension, stream))
                {
                    imageAttributes = GetAttributesFromImage(image);
                }
            }
            return imageAttributes;
        }

        /// <summary>
        /// ColorDepth is bits per pixel taken from the pixel format, for example 24 for
        /// Format24bppRgb.
        /// </summary>
        private static ImageAttributes GetAttributesFromImage(Image image)
        {
            return new ImageAttributes
            {
                Size = new Size(image.Width, image.Height),
                ColorDepth = Image.GetPixelFormatSize(image.PixelFormat),
                ColorType = GetColorType(image.PixelFormat),
                HorizontalResolution = image.HorizontalResolution,
                VerticalResolution = image.VerticalResolution
            };
        }

        /// <summary>
        /// Collapses System.Drawing pixel formats into the shared colour type names. Premultiplied
        /// and straight alpha formats both count as "RGBA". Any format not listed falls back to its
        /// enum name, so callers can see values other than these four names.
        /// </summary>
        private static string GetColorType(System.Drawing.Imaging.PixelFormat pixelFormat)
        {
            string colorType;
            switch (pixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format1bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Format4bppIndexed:
                case System.Drawing.Imaging.PixelFormat.Format8bppIndexed:
                    colorType = "Indexed";
                    break;

                case System.Drawing.Imaging.PixelFormat.Format16bppGrayScale:
                    colorType = "Grayscale";
                    break;

                case System.Drawing.Imaging.PixelFormat.Format16bppRgb555:
                case System.Drawing.Imaging.PixelFormat.Format16bppRgb565:
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                case System.Drawing.Imaging.PixelFormat.Format48bppRgb:
                    colorType = "RGB";
                    break;

                case System.Drawing.Imaging.PixelFormat.Format16bppArgb1555:
                case System.Drawing.Imaging.PixelFormat.Format32bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppPArgb:
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                case System.Drawing.Imaging.PixelFormat.Format64bppArgb:
                    colorType = "RGBA";
                    break;

                default:
                    colorType = pixelFormat.ToString();
                    break;
            }
            return colorType;
        }

        private static ImageAttributes GetAttributesFromImage(WebAlvetor.ImageGlue7.XImage image)
        {
            return new ImageAttributes
            {
                Size = new Size(image.Width, image.Height),
                ColorDepth = image.Depth,
                ColorType = GetColorType(image.ColorSpace),
                HorizontalResolution = image.HRes,
                VerticalResolution = image.VRes,
            };
        }

        /// <summary>
        /// This mapping has no "RGBA" or "Indexed" case, so those names come only from the
        /// System.Drawing route. Unmapped colour spaces return their enum names.
        /// </summary>
        private static string GetColorType(WebAlvetor.ImageGlue7.ColorSpaceType colorSpace)
        {
            string colorType;
            switch (colorSpace)
            {
                case WebAlvetor.ImageGlue7.ColorSpaceType.Gray8:
                case WebAlvetor.ImageGlue7.ColorSpaceType.Gray16:
                    colorType = "Grayscale";
                    break;
                case WebAlvetor.ImageGlue7.ColorSpaceType.RGB8:
                case WebAlvetor.ImageGlue7.ColorSpaceType.RGB16:
                    colorType = "RGB";
                    break;
                case WebAlvetor.ImageGlue7.ColorSpaceType.CMYK8:
                    colorType = "CMYK";
                    break;
                default:
                    colorType = colorSpace.ToString();
                    break;
            }
            return colorType;
        }

        /// <summary>
        /// The set is case-insensitive, so ".JPG" and ".jpg" both take the System.Drawing route.
        /// WebP is absent because it is tested before this set.
        /// </summary>
        private static readonly HashSet<string> SystemDrawingExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".bmp",
            ".gif",
            ".jpg",
            ".jpeg",
            ".png",
            ".tif",
            ".tiff"
        };
    }
}
