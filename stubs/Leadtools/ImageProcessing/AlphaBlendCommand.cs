// Stand-in for the Leadtools toolkit (not served): blends a piece of a source image into the image it
// runs on (Magick.NET Composite).
using ImageMagick;

namespace Leadtools.ImageProcessing
{
    public class AlphaBlendCommand : RasterCommand
    {
        public AlphaBlendCommand(RasterImage sourceImage, LeadPoint sourcePoint, LeadRect destinationRectangle, int opacity)
        {
            SourceImage = sourceImage;
            SourcePoint = sourcePoint;
            DestinationRectangle = destinationRectangle;
            Opacity = opacity;
        }

        public RasterImage SourceImage { get; set; }

        public LeadPoint SourcePoint { get; set; }

        public LeadRect DestinationRectangle { get; set; }

        /// <summary>0 keeps the destination, 255 puts the source in its place.</summary>
        public int Opacity { get; set; }

        protected override void RunCommand(RasterImage image)
        {
            using (var piece = (MagickImage)SourceImage.Image.Clone())
            {
                piece.Crop(new MagickGeometry(SourcePoint.X, SourcePoint.Y, (uint)DestinationRectangle.Width, (uint)DestinationRectangle.Height));
                piece.ResetPage();
                piece.Alpha(AlphaAction.Off);

                if (Opacity >= 255)
                    image.Image.Composite(piece, DestinationRectangle.X, DestinationRectangle.Y, CompositeOperator.Copy);
                else
                    image.Image.Composite(piece, DestinationRectangle.X, DestinationRectangle.Y, CompositeOperator.Blend,
                        (Opacity * 100.0 / 255).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
