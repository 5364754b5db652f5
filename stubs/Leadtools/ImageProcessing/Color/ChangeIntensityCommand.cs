// Stand-in for the Leadtools toolkit (not served): brightens (positive) or darkens (negative) an image,
// brightness -1000..1000 (Magick.NET BrightnessContrast).
using ImageMagick;

namespace Leadtools.ImageProcessing.Color
{
    public class ChangeIntensityCommand : RasterCommand
    {
        public ChangeIntensityCommand(int brightness)
        {
            Brightness = brightness;
        }

        public int Brightness { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            image.Image.BrightnessContrast(new Percentage(Brightness / 10.0), new Percentage(0));
        }
    }
}
