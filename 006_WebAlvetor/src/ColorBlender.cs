/// <summary>
/// Builds a per-glyph placement node for each glyph id. Each node gets a width interpolated from
/// Root, the shared source flags and timing, and the matching child of curve.
/// </summary>
internal sealed class ColorBlender : ValueNode2
{
    public StrokeFlags2 source;
    public FixedPoint3 timing;
    public ItemAccessBase curve;

    public override bool __n4f33c08b6ca9e0e9ebffffd1() => true;

    public override INumericProperty GetGlyph(ushort uid)
    {
        RenderedState tmp = new();
        tmp.Width = Root.Interpolate(uid);
        tmp.source = source;
        tmp.timing = timing;
        tmp.curve = curve.GetChild(uid);
        return tmp;
    }

    private sealed class RenderedState : ValueNode2.MeasuredNode, IPlaceable, INumericProperty, IGlyphLookup
    {
        public StrokeFlags2 source;

        public FixedPoint3 timing;

        public IHierarchyNode curve;

        public override bool IsInteger() => true;

        StrokeFlags2 IPlaceable.GetPlacement() => source;

        /// <summary>
        /// Rotation is the timing value converted with ToSingle.
        /// </summary>
        float IPlaceable.GetRotation() => timing.ToSingle();

        IHierarchyNode IPlaceable.GetAnchor() => curve;
    }
}
