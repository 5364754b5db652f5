// ShapeReader.ReusingFigureSink implements these interface members under other names: each forwards to
// the one member of the class with the same signature.
internal partial struct ShapeReader
{
    private sealed partial class ReusingFigureSink
    {
        void global::DualListCache<global::ItemAccessBase, global::ValueNode2>.IPathSink.AddCurve(Triple<ItemAccessBase, ValueNode2> styles, IntPair start, IntPair control, IntPair end) { CurveTo(styles, start, control, end); }
        void global::DualListCache<global::ItemAccessBase, global::ValueNode2>.IPathSink.AddLine(Triple<ItemAccessBase, ValueNode2> styles, IntPair start, IntPair end) { LineTo(styles, start, end); }
    }
}
