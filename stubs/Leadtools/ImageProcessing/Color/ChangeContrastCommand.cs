// Stand-in for the Leadtools toolkit (not served): raises (positive) or lowers (negative) the contrast,
// contrast -1000..1000 (Magick.NET BrightnessContrast).
using ImageMagick;

namespace Leadtools.ImageProcessing.Color
{
    public class ChangeContrastCommand : RasterCommand
    {
        public ChangeContrastCommand(int contrast)
        {
            Contrast = contrast;
        }

        public int Contrast { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            image.Image.BrightnessContrast(new Percentage(0), new Percentage(Contrast / 10.0));
        }
    }
}
