// Restored for the build: the callers convert rectangles into PDF space as ToRect(rect text) / ToRect(box) /
// ToPoint(box) and points as ToPoint(x, y). In the older copy these are one overloaded converter
// (030 ImageGlue7: Canvas.Erase `kdl(new XRect(Width, Height).String)` where this copy's Erase writes
// `ToRect(new XRect(Width, Height).String)`, DrawOptions.SetDocRect `kdl(inRect...)` / `kdl(Pin.x, Pin.y)` where
// this copy writes `ToRect(inRect...)` / `ToPoint(Pin.GetX(), Pin.GetY())`); this class declares the rect
// overloads under their own names: LoadTransform(text) (a rectangle from its text, converted into default PDF
// space) and ApplyTransform(box) (a box converted into default PDF space). Forwarders.
// MapRect(box) (ImageGlue7 XText: `Doc.Rect.Text = MapRect(box).GetString()`) is the same converter: 030 ImageGlue7
// Canvas.ColorBackground writes `Doc.artd.asfg = PdfGeometry.kdl(inRect).adli()` where this copy's writes
// `Doc.DrawRectangle.String = CoordinateTransform.ToRect(inRect).GetString()`.
internal static partial class CoordinateTransform {
	public static XRect2 ToRect(string text) {
		return LoadTransform(text);
	}

	public static BoundingBox ToRect(BoundingBox box) {
		return ApplyTransform(box);
	}

	public static BoundingBox ToPoint(BoundingBox box) {
		return ApplyTransform(box);
	}

	public static BoundingBox MapRect(BoundingBox box) {
		return ApplyTransform(box);
	}
}
