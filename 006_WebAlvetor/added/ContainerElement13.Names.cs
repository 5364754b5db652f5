// The paint server as StyledElementBase uses it for a fill: IsBoundingBoxRelative() = IsRelative() (its one
// bool(); Initialize maps the unit square onto the box exactly when it is true) and Prepare(matrix, box) =
// Initialize(matrix, box) (its one member taking an AffineMatrix3 and an XRect2: it builds the paint's
// transform from the element's properties and the bounding box right before the paint is written).
abstract partial class ContainerElement13
{
    public bool IsBoundingBoxRelative() { return IsRelative(); }
    public void Prepare(AffineMatrix3 matrix, XRect2 box) { Initialize(matrix, box); }
}
