using System;
using System.IO;
using Desktop.Tests;
using ImageMagick.Drawing;
using ImageMagick;
using Xunit;

namespace Imaging.Tests
{
    public class ImageEffectTests : IDisposable
    {
        private readonly string mDir = Directory.CreateTempSubdirectory("imaging-").FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        // The 20x20 mask is white with black 5x5 squares in its top-left and bottom-right corners; its
        // 10x10 quarters become the corners of the 40x30 image's alpha, the middle stays opaque.
        [Fact]
        public void AlphaMaskEffect_MakesTheImageTransparentWhereTheMaskCornersAreBlack()
        {
            string image = Path.Combine(mDir, "photo.png");
            using (var photo = new MagickImage(MagickColors.Red, 40, 30))
                photo.Write(image, MagickFormat.Png24);
            byte[] mask;
            using (var maskImage = new MagickImage(MagickColors.White, 20, 20))
            {
                maskImage.Draw(new Drawables().FillColor(MagickColors.Black).Rectangle(0, 0, 4, 4).Rectangle(15, 15, 19, 19));
                mask = maskImage.ToByteArray(MagickFormat.Png);
            }
            string xml = Path.Combine(mDir, "effect.xml");
            File.WriteAllText(xml, "<AlphaMaskEffect><MaskImage>" + Convert.ToBase64String(mask) + "</MaskImage></AlphaMaskEffect>");

            var run = MonoProbe.Run("Imaging.Probe", null, "effect", xml, image);

            Assert.True(run.ExitCode == 0, run.Output);
            using (var result = new MagickImage(image))
            {
                Assert.Equal(40u, result.Width);
                Assert.Equal(0, Alpha(result, 0, 0));
                Assert.Equal(0, Alpha(result, 39, 29));
                Assert.Equal(255, Alpha(result, 20, 15));
                Assert.Equal(255, Alpha(result, 39, 0));
                Assert.Equal(255, Alpha(result, 30, 20));
            }
        }

        private static int Alpha(MagickImage image, int x, int y)
        {
            return image.GetPixels().GetPixel(x, y).ToColor().A;
        }
    }
}
