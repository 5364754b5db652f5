// PathGeometryAdapter2 implements these interface members under other names: each forwards to
// the one member of the class with the same signature.
internal partial struct PathGeometryAdapter2
{
    global::System.Windows.Media.PathGeometry global::PdfImageSupport.ICodec<global::PathGeometryAdapter2, global::System.Windows.Media.PathGeometry>.CopyTransformed(System.Windows.Media.PathGeometry p0, AffineMatrix3 p1) { return Transform(p0, p1); }
}
