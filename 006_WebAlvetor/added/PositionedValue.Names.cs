// Restored for the build: a gradient stop (Position, Color) read and written under other names. Ratio = Position
// (RecordParser stores each stop's ratio byte in `Ratio` beside `Color`; the script API clamps `Ratio` to 0-255);
// agas = Position and agat = Color (RecordReader fills `agas` from the ratio byte and `agat` from the colour read after
// it; RecordSet matches `agas` against the interpolated key and returns `agat` from the selected value).
internal partial struct PositionedValue
{
    public double Ratio { get { return Position; } set { Position = value; } }
    public double agas { get { return Position; } set { Position = value; } }
    public Color32 agat { get { return Color; } set { Color = value; } }
}
