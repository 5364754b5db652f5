// Restored for the build: TextPosition = DrawPosition and Bounds = PageSize (the media box: built over
// nativeDocument.GetBorder(), NDoc_get_MediaBox). ShapeElement4 places SVG text with
// `TextPosition.X = startX; TextPosition.Y = Bounds.Height - startY` ("measured from the top … flipped against the
// bounds height"), the older copy's SVG Text element's `Doc.Pos.X = x; Doc.Pos.Y = Doc.MediaBox.Height - y`
// (030 ABCpdf8 SVG/Elements/Text.cs); Doc.Pos is 006's DrawPosition, Doc.MediaBox its PageSize.
internal partial class Document2
{
    public PointD2 TextPosition { get { return DrawPosition; } }

    public XRect2 Bounds { get { return PageSize; } }
}
