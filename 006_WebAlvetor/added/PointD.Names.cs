internal partial struct PointD
{
    public double aise { get { return X; } }
    public double aisf { get { return Y; } }
}
