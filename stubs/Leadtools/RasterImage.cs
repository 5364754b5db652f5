// Stand-in for the Leadtools toolkit (not served): a raster image whose pixels are held by a Magick.NET image.
using System;
using ImageMagick;

namespace Leadtools
{
    public class RasterImage : IDisposable
    {
        internal RasterImage(MagickImage image, int bitsPerPixel, RasterImageFormat originalFormat)
        {
            Image = image;
            BitsPerPixel = bitsPerPixel;
            OriginalFormat = originalFormat;
            Order = bitsPerPixel == 8 && image.ColorType == ColorType.Grayscale ? RasterByteOrder.Gray : RasterByteOrder.Bgr;
            ViewPerspective = RasterViewPerspective.TopLeft;
        }

        /// <summary>
        /// A new image of the given size, black, with the given depth; the palette, the user data and the
        /// memory flags have no meaning for pixels held by Magick.NET.
        /// </summary>
        public RasterImage(RasterMemoryFlags flags, int width, int height, int bitsPerPixel, RasterByteOrder order, RasterViewPerspective viewPerspective, RasterColor[] palette, byte[] userData, long userDataLength)
        {
            Image = new MagickImage(MagickColors.Black, (uint)width, (uint)height);
            BitsPerPixel = bitsPerPixel;
            Order = order;
            ViewPerspective = viewPerspective;
            OriginalFormat = RasterImageFormat.Unknown;
        }

        internal MagickImage Image { get; set; }

        public int Width => (int)Image.Width;

        public int Height => (int)Image.Height;

        public int BitsPerPixel { get; private set; }

        public RasterByteOrder Order { get; private set; }

        public RasterViewPerspective ViewPerspective { get; private set; }

        public RasterImageFormat OriginalFormat { get; private set; }

        public bool Transparent { get; set; }

        public RasterImage Clone()
        {
            var clone = new RasterImage((MagickImage)Image.Clone(), BitsPerPixel, OriginalFormat);
            clone.Order = Order;
            clone.ViewPerspective = ViewPerspective;
            clone.Transparent = Transparent;
            return clone;
        }

        /// <summary>The colour table of a palette image; null for images of more than 8 bits.</summary>
        public RasterColor[] GetPalette()
        {
            if (BitsPerPixel > 8 || Image.ColormapSize <= 0)
                return null;

            var palette = new RasterColor[Image.ColormapSize];
            for (int i = 0; i < palette.Length; i++)
            {
                IMagickColor<byte> c = Image.GetColormapColor(i);
                palette[i] = c == null ? new RasterColor() : new RasterColor(c.R, c.G, c.B);
            }
            return palette;
        }

        /// <summary>
        /// Takes the grey levels of alphaImage (same size) as this image's alpha channel: 0 transparent,
        /// 255 opaque.
        /// </summary>
        public void SetAlphaImage(RasterImage alphaImage)
        {
            using (var alpha = (MagickImage)alphaImage.Image.Clone())
            {
                alpha.Alpha(AlphaAction.Off);
                alpha.ColorType = ColorType.Grayscale;
                Image.Alpha(AlphaAction.Set);
                Image.Composite(alpha, CompositeOperator.CopyAlpha);
            }
        }

        public void Dispose()
        {
            Image?.Dispose();
        }
    }
}
