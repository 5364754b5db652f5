/// <summary>
/// An immutable style. The text description is built once, in the constructor.
/// </summary>
internal sealed class ColorStyle
{
    public readonly string Description;
    public readonly ColorRgba Fill;
    public readonly int Index;
    public readonly int Limit;
    public readonly double Opacity;
    public readonly double Thickness;
    public readonly bool Enabled;
    public readonly ColorRgba Shadow;
    public ColorStyle(ColorRgba fill, int limit, AnchorPoint anchor, bool enabled)
    {
        Fill = fill;
        // An index of -1 marks a style that is described by its Fill colour.
        Index = -1;
        Limit = limit;
        Opacity = ClampOpacity(anchor.X);
        Thickness = anchor.Y;
        Enabled = enabled;
        // The shadow colour comes from the anchor's direction, not from a colour argument.
        Shadow = new ColorRgba(anchor.Direction);
        Description = BuildDescription();
    }
    public ColorStyle(int index, int limit, AnchorPoint anchor, bool enabled)
    {
        // When there is no Fill, the description falls back to Index. A negative index makes
        // BuildDescription throw.
        Fill = null;
        Index = index;
        Limit = limit;
        Opacity = ClampOpacity(anchor.X);
        Thickness = anchor.Y;
        Enabled = enabled;
        Shadow = new ColorRgba(anchor.Direction);
        Description = BuildDescription();
    }
    private double ClampOpacity(double value)
    {
        // Values outside (0, 1], including 0, turn into full opacity. For example, 0 and 1.5 both
        // become 1 and 0.4 stays 0.4.
        if (value <= 0d || value > 1d)
        {
            return 1d;
        }
        return value;
    }
    private string BuildDescription()
    {
        string description = ManifestStrings.ResolveString(-42046231);
        byte opacity, shadowRed, shadowGreen, shadowBlue;
        if (Fill != null)
        {
            // Colour channels are taken as fractions. The cast truncates, so 0.5 becomes 127
            // rather than 128.
            byte red = (byte)(Fill.Red * 255d);
            byte green = (byte)(Fill.Green * 255d);
            byte blue = (byte)(Fill.Blue * 255d);
            description = description + ManifestStrings.ResolveString(-42070798) + red.ToString(ManifestStrings.ResolveString(-42046938)) + green.ToString(ManifestStrings.ResolveString(-42046938)) + blue.ToString(ManifestStrings.ResolveString(-42046938));
        }
        else if (Index >= 0)
        {
            description = description + ManifestStrings.ResolveString(-42055035) + Index.ToString();
        }
        else
        {
            // There is neither a Fill nor an index of 0 or above, so nothing can be described and
            // the constructor fails.
            throw new CacheException(ManifestStrings.ResolveString(-42301641));
        }
        opacity = (byte)(Opacity * 255d);
        description = description + ManifestStrings.ResolveString(-42067397) + opacity.ToString(ManifestStrings.ResolveString(-42046938));
        // A negative Limit is written as a fixed text instead of a number.
        description = description + ManifestStrings.ResolveString(-42059125) + (Limit >= 0 ? Limit.ToString() : ManifestStrings.ResolveString(-42041456));
        description = description + ManifestStrings.ResolveString(-42045496) + Thickness.ToString(ManifestStrings.ResolveString(-42301622));
        shadowRed = (byte)(Shadow.Red * 255d);
        shadowGreen = (byte)(Shadow.Green * 255d);
        shadowBlue = (byte)(Shadow.Blue * 255d);
        description = description + ManifestStrings.ResolveString(-42301632) + shadowRed.ToString(ManifestStrings.ResolveString(-42046938)) + shadowGreen.ToString(ManifestStrings.ResolveString(-42046938)) + shadowBlue.ToString(ManifestStrings.ResolveString(-42046938));
        return description;
    }
}
