// A path vertex PdfImageSupport.PointTransformBase.CreatePoint turns into a PointD.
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
