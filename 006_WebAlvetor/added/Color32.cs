internal partial struct Color32
{
    public byte R;
    public byte G;
    public byte B;
    public byte A;

    public static Color32 FromBytes(byte r, byte g, byte b, byte a)
    {
        Color32 c;
        c.R = r;
        c.G = g;
        c.B = b;
        c.A = a;
        return c;
    }

    public static Color32 FromArgb(int argb)
    {
        return FromBytes((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }

    public int ToInt32()
    {
        return (R << 24) | (G << 16) | (B << 8) | A;
    }

    public static Color32 Black()
    {
        return FromBytes(255, 0, 0, 0);
    }

    public static Color32 White()
    {
        return FromBytes(255, 255, 255, 255);
    }

    public static Color32 WithAlpha(byte alpha, Color32 color)
    {
        return FromBytes(alpha, color.G, color.B, color.A);
    }
}
