namespace Renraro.Pdf
{
    /// <summary>Resolution of the images in a PDF.</summary>
    public enum PdfImageQuality
    {
        Low,
        Medium,
        High,
        Original
    }
}
