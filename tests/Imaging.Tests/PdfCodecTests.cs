using System.IO;
using Desktop.Tests;
using ImageMagick;
using Xunit;

namespace Imaging.Tests
{
    public class PdfCodecTests
    {
        // The codec's info entry point reaches the PDF engine stand-in (Ghostscript) and reports the page.
        [Fact]
        public void PdfCodecInfo_ReportsPageCountAndPageSize()
        {
            string pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            using (var pages = new MagickImageCollection())
            {
                pages.Add(new MagickImage(MagickColors.Blue, 100, 50));
                pages.Add(new MagickImage(MagickColors.Green, 100, 50));
                pages.Write(pdf, MagickFormat.Pdf);
            }

            var run = MonoProbe.Run("Imaging.Probe", null, "pdfinfo", pdf, "2");
            File.Delete(pdf);

            Assert.True(run.ExitCode == 0, run.Output);
            Assert.Contains("result=1 pages=2 width=100 height=50", run.Output);
        }
    }
}
