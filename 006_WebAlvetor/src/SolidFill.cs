/// <summary>
/// A solid paint that reports PaintKind.Solid and returns its Brush color through the
/// IRenderableItem interface.
/// </summary>
internal sealed class SolidFill : ColorSpaceBase, IRenderableItem, IHierarchyNode, IPaintable {
    public Color32 Brush;
    public SolidFill() {
    }
    public override PaintKind GetPaintKind() {
        return PaintKind.Solid;
    }
    Color32 IRenderableItem.GetBrush() {
        return Brush;
    }
}
