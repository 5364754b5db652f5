// Restored for the build: the morphing line style of the first morph-shape format (ShapeReader.ReadWideItems: 12-byte
// records, the SWF MORPHLINESTYLE layout: start width, end width, start colour, end colour) is declared nowhere.
// Written after its sibling of the compact format, ColorBlender (a ValueNode2 whose Root holds the width pair and whose
// per-ratio state is a ValueNode2.MeasuredNode): this format has no join/cap flags or paint, so its state at a ratio is
// the plain solid stroke ShapeRenderer.CreateStroke takes as an IRenderTarget (width = GetNumber, colour = GetBrush,
// miter joins and square caps), as the static line style LinkHolder is. Offset.X/Offset.Y are the start/end colours,
// blended at the ratio as the solid morph paint GlyphPaintSource blends its pair (ElementPair.Select).
internal sealed class ItemFactory : ValueNode2
{
    public ColorRange Offset;

    public struct ColorRange
    {
        public Color32 X;
        public Color32 Y;
    }

    public override bool __n4f33c08b6ca9e0e9ebffffd1() => true;

    public override INumericProperty GetGlyph(ushort uid)
    {
        RenderedState tmp = new();
        tmp.Width = Root.akxt(uid);
        tmp.color = Interpolator.Interpolate(uid, Offset.X, Offset.Y);
        return tmp;
    }

    private sealed class RenderedState : ValueNode2.MeasuredNode, IRenderTarget, INumericProperty, IGlyphLookup
    {
        public Color32 color;

        public override bool __n4f33c08b6ca9e0e9ebffffd1() => true;

        Color32 IRenderTarget.GetBrush() => color;
    }
}
