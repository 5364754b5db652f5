internal sealed partial class PathXmlElement<T0, T1> where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    private string GetPathData() {
        if (pathData == null && layout.GetRenderedPath() != null) {
            pathData = new T0().Format(layout.GetRenderedPath().GetValue(), new AffineMatrix3(20d, 0d, 0d, 20d, 0d, 0d));
        }
        return pathData;
    }
}
