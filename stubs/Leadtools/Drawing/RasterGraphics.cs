// Stand-in for the Leadtools toolkit (not served): a GDI+ Graphics drawing on a raster image; what is
// drawn goes back into the image's pixels when it is disposed.
using System;
using System.Drawing;
using System.IO;
using ImageMagick;

namespace Leadtools.Drawing
{
    public class RasterGraphics : IDisposable
    {
        readonly RasterImage _image;
        readonly Bitmap _bitmap;

        internal RasterGraphics(RasterImage image)
        {
            _image = image;
            using (var stream = new MemoryStream(image.Image.ToByteArray(MagickFormat.Png32)))
            using (var loaded = new Bitmap(stream))
            {
                _bitmap = new Bitmap(loaded);
            }
            Graphics = Graphics.FromImage(_bitmap);
        }

        public Graphics Graphics { get; private set; }

        public void Dispose()
        {
            if (Graphics == null)
                return;

            Graphics.Dispose();
            Graphics = null;
            using (var stream = new MemoryStream())
            {
                _bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                var drawn = new MagickImage(stream.ToArray());
                if (!_image.Image.HasAlpha)
                    drawn.Alpha(AlphaAction.Off);
                _image.Image.Dispose();
                _image.Image = drawn;
            }
            _bitmap.Dispose();
        }
    }
}
