// Stand-in for the Leadtools toolkit (not served): crops an image in place (Magick.NET Crop).
using ImageMagick;

namespace Leadtools.ImageProcessing
{
    public class CropCommand : RasterCommand
    {
        public CropCommand(LeadRect rectangle)
        {
            Rectangle = rectangle;
        }

        public LeadRect Rectangle { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            image.Image.Crop(new MagickGeometry(Rectangle.X, Rectangle.Y, (uint)Rectangle.Width, (uint)Rectangle.Height));
            image.Image.ResetPage();
        }
    }
}
