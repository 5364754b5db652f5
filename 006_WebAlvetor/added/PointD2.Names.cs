// Restored for the build: XRect2 (dxlhajtuvwo.lkba.cs), Doc.Misc and AffineTransform read PointD2's coordinates
// as amml/ammm and x/y; these forward them to X/Y. amml is X and ammm is Y: XRect2.FromPoints takes minX/maxX
// from amml and minY/maxY from ammm, and passes (start.amml, start.ammm) as an edge's (x, y).
internal partial class PointD2
{
    public double amml { get { return X; } set { X = value; } }
    public double ammm { get { return Y; } set { Y = value; } }
    public double x { get { return X; } set { X = value; } }
    public double y { get { return Y; } set { Y = value; } }
}
