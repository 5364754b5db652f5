// Restored for the build: BoundingBox's text form. BoundingBox is the older copy's IGRect (030 ImageGlue/Internal/
// IGRect.cs): the same corners, constructors (width, height) / (other) / (string) and the same String setter as this
// class's Parse (two points in any order, normalised, "Expected two points" otherwise). The getter is ported from
// IGRect.String: left, top, right, bottom, comma separated, invariant culture. The callers read it under several names,
// each at a twin of an IGRect.String read: GetString/GetText/ToText/ToRectangleString/lvf (handed to `new XRect2(…)` or a
// document rect's Text, as 030 ImageGlue6 hands `CoordUtils.ToPdf(new IGRect(w, h)).String`), GetBounds (CoordinateTransform
// rebuilds the box as `new BoundingBox(box.GetBounds())` where 030 CoordUtils.FromPdf returns `new IGRect(rect.String)`),
// GetRect (DrawOptions: `ToRect(inRect.GetRect())` = 030 `CoordUtils.ToPdf(inRect.String)`) and the Text property.
// ToRect() (judgement): a copy of the box (ImageRenderOptions converts `ToPoint(bounds.ToRect())`; this copy's converter
// changes the box it is given in place, where 030's CoordUtils.ToPdf(IGRect) built a new one); alternative: the box
// itself.
using System.Globalization;

sealed partial class BoundingBox {
	public string GetString () {
		return string.Format (NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", GetLeft (), GetTop (), GetRight (), GetBottom ());
	}
	public string Text {
		get { return GetString (); }
		set { Parse (value); }
	}
	public string GetText () {
		return GetString ();
	}
	public string ToText () {
		return GetString ();
	}
	public string ToRectangleString () {
		return GetString ();
	}
	internal string lvf () {
		return GetString ();
	}
	public string GetBounds () {
		return GetString ();
	}
	public string GetRect () {
		return GetString ();
	}
	public BoundingBox ToRect () {
		return new BoundingBox (this);
	}
}
