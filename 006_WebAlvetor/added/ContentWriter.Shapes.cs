// Restored for the build: ContentWriter members its callers use, declared nowhere.
// - AppendRectangle(x, y, width, height) (RoundedRectangle's square-cornered case, ViewportElement's fill and clip
//   box): the rectangle path from the writer's own path members, as the PDF format defines the rectangle operator
//   ("x y w h re" is equivalent to "x y m, x+w y l, x+w y+h l, x y+h l, h"; ISO 32000-1, 8.5.2.1). ClosePath is the
//   writer's close-subpath member (PathDataParser writes SVG's Z with it).
// - wrm(x1, y1, x2, y2, x3, y3) (PathDataParser's cubic commands, the ellipse writer in Maps.cs): CurveTo under
//   another name; Maps.cs draws its ellipse with exactly the four 0.552 quarter arcs EllipseElement2 draws through
//   CurveTo (added/ContentWriter.Operators.cs).
partial class ContentWriter
{
    public void AppendRectangle(double x, double y, double width, double height) {
        MoveTo(x, y);
        LineTo(x + width, y);
        LineTo(x + width, y + height);
        LineTo(x, y + height);
        ClosePath();
    }

    public void wrm(double x1, double y1, double x2, double y2, double x3, double y3) {
        CurveTo(x1, y1, x2, y2, x3, y3);
    }
}
