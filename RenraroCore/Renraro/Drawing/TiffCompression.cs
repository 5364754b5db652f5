namespace Renraro.Drawing
{
    /// <summary>Compression of TIFF output.</summary>
    public enum TiffCompression
    {
        None,
        Lzw,
        Zip,
        Jpeg
    }
}
