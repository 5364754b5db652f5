// The box's edges, read by ElementBase2 and the layout margins.
internal partial struct Bounds3
{
    public double Left { get { return X; } }
    public double Top { get { return Y; } }
    public double Right { get { return X + Width; } }
    public double Bottom { get { return Y + Height; } }
}
