/// <summary>
/// Components are doubles; the constructor taking a ColorValue2 maps 0..255 byte channels to 0..1,
/// so 255 becomes 1.0 and 128 about 0.502.
/// </summary>
internal sealed class ColorValue
{
    public double Red;
    public double Green;
    public double Blue;
    public double Alpha;

    public ColorValue(ColorValue other)
    {
        Red = other.Red;
        Green = other.Green;
        Blue = other.Blue;
        Alpha = other.Alpha;
    }

    public ColorValue(double red, double green, double blue, double alpha)
    {
        Red = red;
        Green = green;
        Blue = blue;
        Alpha = alpha;
    }

    public ColorValue(ColorValue2 pixel)
    {
        Red = pixel.wft / 255.0;
        Green = pixel.wfu / 255.0;
        Blue = pixel.wfv / 255.0;
        Alpha = pixel.wfs / 255.0;
    }

    /// <summary>
    /// Compares exactly, with no tolerance, so values that differ only through rounding compare
    /// unequal.
    /// </summary>
    public bool Equals(ColorValue other)
    {
        if (other == null) { return false; }
        if (Red == other.Red && Green == other.Green && Blue == other.Blue && Alpha == other.Alpha) { return true; }
        return false;
    }
}
