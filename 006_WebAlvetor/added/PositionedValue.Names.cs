internal partial struct PositionedValue
{
    public double Ratio { get { return Position; } set { Position = value; } }
    public double agas { get { return Position; } set { Position = value; } }
    public Color32 agat { get { return Color; } set { Color = value; } }
}
