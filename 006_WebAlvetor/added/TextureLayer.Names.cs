// Restored for the build: RecordParser reads a convolution filter into a TextureLayer as Divisor (float), Bias (float),
// Matrix (float[cols, rows]) and DefaultColor (Color32), then Mode from the flag byte: the SWF convolution filter's field
// order, and TextureLayer's own declaration order and types (OffsetX, OffsetY, Transform, Color, Mode).
internal sealed partial class TextureLayer {
    public float Divisor { get { return OffsetX; } set { OffsetX = value; } }
    public float Bias { get { return OffsetY; } set { OffsetY = value; } }
    public float[,] Matrix { get { return Transform; } set { Transform = value; } }
    public Color32 DefaultColor { get { return Color; } set { Color = value; } }
}
