namespace Renraro.Drawing
{
    /// <summary>Colour space of converted images (None = as the original).</summary>
    public enum ColorProfile
    {
        None,
        sRGB,
        AdobeRGB,
        CMYK
    }
}
