// Stand-in for the Norrovia WebP codec: decodes WebP bytes to a Bitmap, handing the work on to Magick.NET.
using System.Drawing;
using System.IO;
using ImageMagick;

namespace Norrovia.WebP
{
    public static class Decoder
    {
        public static Bitmap Decode(byte[] data)
        {
            using (var image = new MagickImage(data))
            using (var stream = new MemoryStream(image.ToByteArray(MagickFormat.Png)))
            using (var decoded = new Bitmap(stream))
            {
                // A copy, so the Bitmap does not depend on the stream staying open.
                return new Bitmap(decoded);
            }
        }
    }
}
