// One point of a laid-out text run's outline.
internal partial struct NativeGlyphHandle
{
    private double x;
    private double y;

    public NativeGlyphHandle(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double GetX()
    {
        return x;
    }

    public double GetY()
    {
        return y;
    }
}
