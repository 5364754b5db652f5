// Restored for the build: the graphics state's resource slot (its one Slot<IndirectObject>, `entries`) read as
// GetResource() (ShapeRenderer sets a new resource "only when it differs from the one in force", comparing
// GetResource().Value with it, as ContentStateManager.SetFontResource compares GetEntries().Value) and GetRootObject()
// (ResolutionScope takes the current source object from it). RenderOptions is the older copy's PdfGraphicsState (030
// FlashEngine; fields in the same order: ClipExtGState = entries, MatrixAfterClipExtGState = overlay, Matrix =
// baseLayer, then fill/stroke colour = start/end offset, line width 1 / miter limit 10 = scale 1 / limit 10, join/cap =
// mode/alignment; ContentStateManager composes the overlay as
// PdfGraphics does MatrixAfterClipExtGState). GetMatrix() is its Matrix, the base layer: ShapeRenderer's tiled-fill
// placement `if (!GetCurrentState().GetMatrix().IsRotated()) return null; matrix = ….Clone()` else `new AffineMatrix3(
// GetMatrix(), node.GetStyle())` is 030 SwfPdfRenderer's `if (!_g.GraphicsState.Matrix.IsInvertible) return null; ctm =
// _g.GraphicsState.Matrix.Clone()` / `new MatrixD(_g.GraphicsState.Matrix, style.Matrix)` (ResolutionScope's extra null
// test has no twin; the base layer is never null).
internal sealed partial class RenderOptions
{
    public Slot<IndirectObject> GetResource()
    {
        return GetEntries();
    }

    public Slot<IndirectObject> GetRootObject()
    {
        return GetEntries();
    }

    public AffineMatrix3 GetMatrix()
    {
        return GetBaseLayer();
    }
}
