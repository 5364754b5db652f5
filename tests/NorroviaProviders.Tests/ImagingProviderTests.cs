using System.Drawing;
using System.IO;
using ImageMagick;
using Norrovia.Imaging.Providers.ImageGlueProviders;
using Xunit;

namespace NorroviaProviders.Tests
{
    // The ImageGlue imaging providers (027). Their ImageGlue paths reach the ImageGlue native engine, which has no
    // stand-in yet; the size provider's WebP path goes through the host's WebP codec instead.
    public class ImagingProviderTests
    {
        [Fact]
        public void Size_provider_reads_a_webp_file_and_answers_empty_for_a_missing_file()
        {
            string webp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".webp");
            using (var image = new MagickImage(MagickColors.Red, 30, 20))
                image.Write(webp, MagickFormat.WebP);
            try
            {
                var provider = new ImageGlueImageSizeProvider();

                Assert.Equal(new Size(30, 20), provider.GetSizeFromFile(webp));
                Assert.Equal(Size.Empty, provider.GetSizeFromFile(webp + ".missing"));
            }
            finally
            {
                File.Delete(webp);
            }
        }
    }
}
