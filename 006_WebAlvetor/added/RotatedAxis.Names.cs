internal partial struct RotatedAxis
{
    public double aelo { get { return Cos; } }
}
