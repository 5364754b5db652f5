// Restored for the build: XRect2's setters from four values or from another rect, and its copy, under the names callers
// use. After the older copy of this class (030 ABCpdf7 XRect): SetRect(x, y, w, h) = the native ResizeAndPosition
// (006's SetBounds); SetRect(rect) copies the other rect's four sides (its DirectRect.SetRect: GetSides of the source
// view, SetSides of this one), here over NativeRectView's GetSides/SetSides, followed by ApplyLayout as 006's setters do.
// The same call under other generations' names: ImageGlue9 Bitmap's PageSize.Init(0, 0, w, h) is ImageGlue8 Bitmap's
// PageSize.Position(0, 0, w, h) and PixMap's DrawRectangle.SetRect(0, 0, w, h); RasterImageBase/OcrTextImporter's
// `__n51dea…(0, 0, width, height)`; ImageGlue9 Image's PageSize.SetRect(frame.PhysicalBounds.ToXRect()) is ImageGlue9
// Bitmap's PageSize.Init(…ToXRect()) and ImageGlue8 Bitmap's PageSize.Frame(…ToXRect()).
// Clone/Copy/Duplicate/agbi: a new rect with this one's sides (PageRenderer: `merged = otherRect.agbi();
// merged.Enclose(firstRect)`; RevisionEditor/NativeStateWriter keep a page rect's copy).
internal sealed partial class XRect2
{
	public void SetRect(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }
	public void Init(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }
	public void Position(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }
	internal void __n51dea16628cd549351ff121e(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }

	public void SetRect(XRect2 rect)
	{
		double left = 0, top = 0, right = 0, bottom = 0;
		new NativeRect.NativeRectView(rect.nativeRect).GetSides(ref left, ref top, ref right, ref bottom);
		GC.KeepAlive(rect);
		new NativeRect.NativeRectView(this.nativeRect).SetSides(left, top, right, bottom);
		this.ApplyLayout();
		GC.KeepAlive(this);
	}

	public void Init(XRect2 rect) { this.SetRect(rect); }
	public void Frame(XRect2 rect) { this.SetRect(rect); }

	public XRect2 Clone()
	{
		XRect2 copy = new XRect2();
		copy.SetRect(this);
		return copy;
	}

	public XRect2 Copy() { return this.Clone(); }
	public XRect2 Duplicate() { return this.Clone(); }
	internal XRect2 agbi() { return this.Clone(); }
}
