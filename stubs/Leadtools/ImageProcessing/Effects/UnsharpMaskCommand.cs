// Stand-in for the Leadtools toolkit (not served): sharpens an image with an unsharp mask (Magick.NET UnsharpMask).
using ImageMagick;

namespace Leadtools.ImageProcessing.Effects
{
    public class UnsharpMaskCommand : RasterCommand
    {
        /// <summary>amount in percent, radius in tenths of a pixel, threshold 0..255.</summary>
        public UnsharpMaskCommand(int amount, int radius, int threshold, UnsharpMaskCommandColorType colorType)
        {
            Amount = amount;
            Radius = radius;
            Threshold = threshold;
            ColorType = colorType;
        }

        public int Amount { get; set; }

        public int Radius { get; set; }

        public int Threshold { get; set; }

        public UnsharpMaskCommandColorType ColorType { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            double radius = Radius / 10.0;
            image.Image.UnsharpMask(radius, radius > 0 ? radius : 1.0, Amount / 100.0, Threshold / 255.0);
        }
    }
}
