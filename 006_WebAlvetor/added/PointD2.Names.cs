internal partial class PointD2
{
    public double amml { get { return X; } set { X = value; } }
    public double ammm { get { return Y; } set { Y = value; } }
    public double x { get { return X; } set { X = value; } }
    public double y { get { return Y; } set { Y = value; } }
}
