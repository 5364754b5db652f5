// Stand-in for the Norrovia WebP codec: encodes a Bitmap as WebP, handing the work on to Magick.NET.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageMagick;

namespace Norrovia.WebP
{
    public static class Encoder
    {
        /// <summary>Quality 0..100; a negative quality keeps the encoder's default.</summary>
        public static byte[] Encode(Bitmap bitmap, int quality)
        {
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                using (var image = new MagickImage(png.ToArray()))
                {
                    if (quality >= 0)
                    {
                        image.Quality = (uint)System.Math.Min(quality, 100);
                    }
                    return image.ToByteArray(MagickFormat.WebP);
                }
            }
        }
    }
}
