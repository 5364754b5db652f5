// Stand-in for the Norrovia WebP codec: reads a WebP image's dimensions, handing the work on to Magick.NET.
using System.Drawing;
using ImageMagick;

namespace Norrovia.WebP
{
    public static class ImageInfo
    {
        public static Size GetDimensions(string filePath)
        {
            var info = new MagickImageInfo(filePath);
            return new Size((int)info.Width, (int)info.Height);
        }

        public static Size GetDimensions(byte[] data)
        {
            var info = new MagickImageInfo(data);
            return new Size((int)info.Width, (int)info.Height);
        }
    }
}
