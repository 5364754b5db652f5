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
        tmp.Width = Root.Interpolate(uid);
        tmp.color = Interpolator.Interpolate(uid, Offset.X, Offset.Y);
        return tmp;
    }

    private sealed class RenderedState : ValueNode2.MeasuredNode, IRenderTarget, INumericProperty, IGlyphLookup
    {
        public Color32 color;

        public override bool IsInteger() => true;

        Color32 IRenderTarget.GetBrush() => color;
    }
}
