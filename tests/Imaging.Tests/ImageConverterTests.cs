using System;
using System.IO;
using ImageConverterService;
using ImageMagick;
using ImageStoreNET.Classes.Data;
using Xunit;

namespace Imaging.Tests
{
    public class ImageConverterTests : IDisposable
    {
        private readonly string mDir = Directory.CreateTempSubdirectory("converter-").FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        // The Leadtools path: load, run the effect's command, save in the loaded format.
        [Fact]
        public void ApplyImageEffect_Brightness_BrightensAndKeepsTheFormat()
        {
            string source = Path.Combine(mDir, "grey.png");
            using (var image = new MagickImage(new MagickColor("#404040"), 20, 20))
                image.Write(source, MagickFormat.Png24);
            string target = Path.Combine(mDir, "bright.png");

            Assert.Equal(target, new ImageConverter().ApplyImageEffect("brightness", "brightness=50", source, target));

            using (var result = new MagickImage(target))
            {
                Assert.Equal(MagickFormat.Png, result.Format);
                Assert.Equal("#C0C0C0FF", result.GetPixels().GetPixel(5, 5).ToColor().ToString());
            }
        }

        [Fact]
        public void ApplyImageEffect_UnknownEffect_ThrowsAndWritesNothing()
        {
            string source = Path.Combine(mDir, "grey.png");
            using (var image = new MagickImage(MagickColors.Gray, 4, 4))
                image.Write(source);
            string target = Path.Combine(mDir, "out.png");

            Assert.Throws<NotImplementedException>(() => new ImageConverter().ApplyImageEffect("blur", "", source, target));
            Assert.False(File.Exists(target));
        }

        // Through 006 to the ImageGlue engine stand-in (stubs/ImageGlueNative): it has no version entry point,
        // which the library reports as version 0, and its preference store holds no QuickTime version.
        [Fact]
        public void Versions_are_read_from_the_ImageGlue_engine()
        {
            var converter = new ImageConverter();

            Assert.Equal("0", converter.GetImageGlueVersion().Version);
            Assert.Null(converter.GetQuickTimeVersion().Version);
        }

        // The format rules the converter's jobs rest on, which need no image engine: type and extension must
        // agree, only GIF and PNG (and TIFF with an alpha pixel format) keep transparency, only JPEG saves IPTC,
        // and IPTC field names are matched without regard to case.
        [Fact]
        public void Format_rules_decide_the_image_type_transparency_and_IPTC_support()
        {
            var converter = new ImageConverter();

            Assert.Equal(ImageTypes.Jpeg, converter.GetImageType("JFIF format", ".JPEG"));
            Assert.Equal(ImageTypes.Unknown, converter.GetImageType("jpeg", ".png"));
            Assert.Equal(ImageTypes.Unknown, converter.GetImageType("gif", ".tif"));
            Assert.Equal(ImageTypes.Unknown, converter.GetImageType(null, ".png"));
            Assert.True(converter.IsTransparencySupported("png", Path.Combine(mDir, "a.png")));
            Assert.False(converter.IsTransparencySupported(ImageTypes.Jpeg, Path.Combine(mDir, "a.jpg")));
            Assert.False(converter.IsTransparencySupported(ImageTypes.Tiff, Path.Combine(mDir, "missing.tif")));
            Assert.True(converter.IsIptcSupported(ImageTypes.Jpeg));
            Assert.False(converter.IsIptcSupported(ImageTypes.Tiff));
            Assert.True(converter.IsIptcFieldSupported("Object Name"));
            Assert.False(converter.IsIptcFieldSupported("Camera Model"));
        }
    }
}
