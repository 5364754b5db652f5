namespace Renraro.Publication
{
    /// <summary>Output parameters of a publication.</summary>
    public class PublicationParameters
    {
        /// <summary>The file extension of the output (null = pdf).</summary>
        public string OutputFormat { get; set; }
    }
}
