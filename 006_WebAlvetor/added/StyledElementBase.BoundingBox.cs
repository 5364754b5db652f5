// Restored for the build: BoundedLayout (a line from (x1, y1) to (x2, y2)) sets its bounds as `BoundingBox = new
// XRect2(); BoundingBox.Left = …`, the statements the other shape elements write as `Bounds = new XRect2(); Bounds.Left
// = …`, and StyledElementBase hands `BoundingBox` to a bounding-box-relative paint's Prepare: the element's bounds,
// ElementNode2.Bounds (its Resources field).
internal abstract partial class StyledElementBase
{
    protected XRect2 BoundingBox { get { return Bounds; } set { Bounds = value; } }
}
