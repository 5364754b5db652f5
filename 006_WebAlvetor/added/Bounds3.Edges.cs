// Restored for the build: the box's edges, read by ElementBase2 (Left/Top/Right/Bottom) and ImageGlue.NET's layout
// margins, from the struct's own layout: X, Y are the upper-left corner, and its corner methods put the right edge at
// X + Width and the bottom edge at Y + Height (TopRightCorner = (X + Width, Y), BottomLeftCorner = (X, Y + Height)).
// ElementBase2 filled its box by `out` from AffineMatrix3.GetBounds, whose outputs are x, y, width, height (the
// older MatrixD's): that call now fills X/Y/Width/Height, as ShapeLayout's does.
internal partial struct Bounds3
{
    public double Left { get { return X; } }
    public double Top { get { return Y; } }
    public double Right { get { return X + Width; } }
    public double Bottom { get { return Y + Height; } }
}
