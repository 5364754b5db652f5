// Restored for the build: PointD's coordinates read as aise/aisf (only read, never assigned); these forward to X/Y.
// aise is X and aisf is Y: PathGeometryAdapter converts "field for field" as ToPoint(a) = new Point(a.aise, a.aisf)
// and back as ToStoredPoint(a) = new PointD(a.X, a.Y); ViewCursor.MoveTo(PointD a) calls MoveTo(a.aise, a.aisf).
internal partial struct PointD
{
    public double aise { get { return X; } }
    public double aisf { get { return Y; } }
}
