// Restored for the build: other generations of the code read XRect2's native rect and its text under other
// names; these forward them. agax/Native/Handle: the NativeRect the document hands to the engine and wraps in
// NativeRectView (Doc.Misc `new NativeRectView(DrawRectangle.agax)`, ReadOptions `new NativeRectView(
// document.PageSize.Handle)`), i.e. the one NativeRect field (agax is also reassigned: get/set). String/RectText/
// RectString: the rect's text (ImageGlue9's Image writes the page size as SetInfo(CurrentPage, <key -42375306>,
// PageSize.String) where ImageGlue8's writes PageSize.Text), the one string property.
// Also: NativeRect (AlphaImageLoader hands `rect.NativeRect` to the engine as the others hand agax/Handle); anlr = Text
// (OcrTextImporter saves DrawRectangle.anlr in a string and writes it back; ElementNode); anlw = Width and anlx = Height
// (RasterImageBase: GetWidth() = PageSize.anlw, GetHeight() = PageSize.anlx; OcrTextImporter takes the font size from a
// word rect's anlx and the character spacing from its anlw); bottom = Bottom (ImageGlue9 Bitmap: "The old page bottom is
// kept", `prior = _doc.PageSize.bottom`); Scale(x, y) = Magnify ("Standard rect scale", NRect_Magnify; ImageMapWriter
// scales the page bounds by the page's user unit). anlt = Left, anlu = Bottom: ImageLoader2 builds a
// viewport (x, y, width, height) from PhysicalBounds.anlt, .anlu, .anlw, .anlx, and the obfuscated names follow the
// declaration order Text, Top, Left, Bottom, Right, Width, Height (anlr, -, anlt, anlu, anlv, anlw, anlx). anlu/anlv are
// written too: OcrTextImporter's `DrawRectangle.anlv = LineSpacing; DrawRectangle.anlu = 0d` before drawing a word (its
// "LineSpacing" is the scaled page width, ExportWriter: `importer.LineSpacing = docSource.DrawRectangle.Width *
// importer.Scale`), i.e. the word rect is opened to the page's right edge (Right) and down to 0 (Bottom).
internal sealed partial class XRect2
{
	internal NativeRect agax { get { return nativeRect; } set { nativeRect = value; } }
	internal NativeRect Native { get { return nativeRect; } }
	internal NativeRect Handle { get { return nativeRect; } }
	public string String { get { return Text; } set { Text = value; } }
	public string RectText { get { return Text; } set { Text = value; } }
	public string RectString { get { return Text; } set { Text = value; } }
	internal NativeRect NativeRect { get { return nativeRect; } }
	public string anlr { get { return Text; } set { Text = value; } }
	public double anlw { get { return Width; } set { Width = value; } }
	public double anlx { get { return Height; } set { Height = value; } }
	public double bottom { get { return Bottom; } }
	public double anlt { get { return Left; } }
	public double anlu { get { return Bottom; } set { Bottom = value; } }
	public double anlv { get { return Right; } set { Right = value; } }
	public void Scale(double x, double y) { this.Magnify(x, y); }
}
