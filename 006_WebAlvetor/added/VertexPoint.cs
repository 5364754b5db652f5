// Restored for the build: a path vertex PdfImageSupport.PointTransformBase.CreatePoint turns into a PointD from its
// GetX()/GetY() (taken `in`: a value type): the two coordinates, as the other path point records (NativeGlyphHandle,
// the RuleSet point) hold them.
internal partial struct VertexPoint
{
    private double x;
    private double y;

    public VertexPoint(double x, double y)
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
