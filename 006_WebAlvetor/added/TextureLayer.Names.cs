internal sealed partial class TextureLayer {
    public float Divisor { get { return OffsetX; } set { OffsetX = value; } }
    public float Bias { get { return OffsetY; } set { OffsetY = value; } }
    public float[,] Matrix { get { return Transform; } set { Transform = value; } }
    public Color32 DefaultColor { get { return Color; } set { Color = value; } }
}
