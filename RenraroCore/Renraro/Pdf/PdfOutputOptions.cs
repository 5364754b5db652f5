namespace Renraro.Pdf
{
    /// <summary>Options of a PDF output.</summary>
    public class PdfOutputOptions
    {
        public PdfImageQuality ImageQuality { get; set; } = PdfImageQuality.High;

        /// <summary>Image resolution in DPI overriding ImageQuality (0 = from ImageQuality).</summary>
        public int CustomDPI { get; set; }
    }
}
