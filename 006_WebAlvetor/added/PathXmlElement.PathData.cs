// Restored for the build: PathXmlElement.GetPathData(), which LoadElement calls (no markup when it is null, else the
// shape's path attribute) and which the code declares nowhere; the class keeps its cache field `pathData`. Written from
// its callers: the codec's Format (the one member turning a T1 path into a string: PathGeometryAdapter2.Format =
// FormatPath, the VML path builder beside it) over the layout's rendered path, which Layout leaves unset when the run is
// clipped away (then null, as LoadElement expects). Judgement: scaled by 20, the factor LoadElement gives the shape's
// coordinate size (layout.FormatOffset(20, 20) = bounds width/height x 20) while FormatPath rounds points to whole
// units; alternative: no transform (unscaled points).
internal sealed partial class PathXmlElement<T0, T1> where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    private string GetPathData() {
        if (pathData == null && layout.GetRenderedPath() != null) {
            pathData = new T0().Format(layout.GetRenderedPath().GetValue(), new AffineMatrix3(20d, 0d, 0d, 20d, 0d, 0d));
        }
        return pathData;
    }
}
