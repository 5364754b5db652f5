using System;
using System.Drawing;
using System.IO;
using ImageMagick;
using Norrovia.Imaging;
using Norrovia.Imaging.ImageHandling;
using Norrovia.Imaging.Providers.ImageGlueProviders;
using Xunit;

namespace NorroviaProviders.Tests
{
    // The ImageGlue imaging providers (027). Their WebP paths go through the host's WebP codec; their ImageGlue
    // paths install the provider's licence key first, which the ImageGlue engine stand-in (stubs/ImageGlueNative)
    // always refuses, so those jobs stop at the licence check without touching the file.
    public class ImagingProviderTests : IDisposable
    {
        private readonly string mDir = Directory.CreateTempSubdirectory("imaging-").FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        private string MakeImage(string name, MagickFormat format)
        {
            string path = Path.Combine(mDir, name);
            using (var image = new MagickImage(MagickColors.Red, 30, 20))
                image.Write(path, format);
            return path;
        }

        private static void AssertLicenceRefused(Action job)
        {
            var refusal = Assert.Throws<Exception>(job);
            Assert.Contains("XSettings.InstallLicense", refusal.StackTrace);
        }

        [Fact]
        public void Runner_measures_a_webp_file_with_the_size_provider()
        {
            var result = Runner.Provider(false, null, "ImageGlueImageSizeProvider", MakeImage("red.webp", MagickFormat.WebP));

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal("Size 30x20\n", result.Output);
        }

        [Fact]
        public void Size_provider_answers_empty_for_a_missing_file()
        {
            Assert.Equal(Size.Empty, new ImageGlueImageSizeProvider().GetSizeFromFile(Path.Combine(mDir, "missing.webp")));
        }

        [Fact]
        public void Size_provider_measures_a_psd_stream_only_behind_the_licence()
        {
            string psd = MakeImage("red.psd", MagickFormat.Psd);
            using (var stream = File.OpenRead(psd))
                AssertLicenceRefused(() => new ImageGlueImageSizeProvider().GetSizeFromStream(stream, ".psd"));
        }

        [Fact]
        public void Attributes_provider_reads_a_webp_file_as_32_bit_default_colour()
        {
            ImageAttributesProvider.ImageAttributes attributes = new ImageGlueImageAttributesProvider().GetAttributesFromFile(MakeImage("red.webp", MagickFormat.WebP));

            Assert.Equal(new Size(30, 20), attributes.Size);
            Assert.Equal(32, attributes.ColorDepth);
            Assert.Equal("Default", attributes.ColorType);
        }

        [Fact]
        public void Converter_provider_converts_only_behind_the_licence()
        {
            string png = MakeImage("red.png", MagickFormat.Png);
            var parameters = new ConvertParameters { SourceFile = png, OutputFileName = Path.Combine(mDir, "out.jpg") };

            AssertLicenceRefused(() => new ImageGlueImageConverterProvider().Convert(parameters));
            Assert.False(File.Exists(parameters.OutputFileName));
        }

        [Fact]
        public void Editor_provider_edits_only_behind_the_licence_and_leaves_the_file()
        {
            string png = MakeImage("red.png", MagickFormat.Png);
            byte[] before = File.ReadAllBytes(png);

            AssertLicenceRefused(() => new ImageGlueImageEditorProvider().ColorChangeToGrayscale(png));
            Assert.Equal(before, File.ReadAllBytes(png));
        }
    }
}
