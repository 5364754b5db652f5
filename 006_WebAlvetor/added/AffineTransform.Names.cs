// Restored for the build: the native transform handle (field _nativeXTransform, the one NativeHandle of the class) under
// the names other code reads it by: abht (Doc.Misc hands `value.abht` to NativeHandle5.SetFont, which "wraps the native
// transform object", and reassigns it; PathDataReader/ShapeLayout pass it where a native transform is taken),
// NativeMatrix (Effect), Transform (GlyphRunLayout, TiledImageEncoder) and Elements (ElementBase2, ImageMapWriter): the
// last three are handed with their owner to AffineMatrix3's (NativeHandle, IDisposable) constructor, as Effect hands
// NativeMatrix. As XRect2.Names.cs does for XRect2's native rect.
// The other names callers use for members the class declares:
// - Label/Text/Value/anhc = StringForm (its one string property): ImageRenderOptions sets `Doc.Transform.Label` where
//   its twin in DrawOptions sets `Doc.Matrix.Text`, the following statements being the same; ImageGlue8/9 Bitmap and
//   OcrTextImporter save the default transformation's text in a string and write it back afterwards.
// - Scale/MapRect/TransformRect(5): the twin statements of ImageRenderOptions.ApplyToCanvas and DrawOptions.SetDocRect
//   (Transform.TransformRect/Scale vs Matrix.MapRect/Scale); Scale(sx, sy, x, y) = Magnify (the native
//   NTransform_Magnify(scaleX, scaleY, centerX, centerY)), as Doc.Misc's "Scale is the product of nd1 and nd" call
//   `__nd044…(nd1*nd, nd1*nd, 0, 0)`; MapRect(l, b, r, t, rect) = TransformRectTo, called by TransformRect(XRect2,
//   XRect2) with the same (Left, Bottom, Right, Top, result) arguments.
// - Clear (ImageGlue8 Bitmap) / LeaveDir (the same statement in ImageGlue9 Bitmap, "saved and cleared") = Reset; so is
//   OcrTextImporter's `__n488…()` before it rotates and translates the transform for the next box (then
//   `__n44031…(angle, 0, 0)` = Rotate, the one (double, double, double) member, and `__n871…(x, y)` = Translate).
// - abhw()/Clone(): Doc.Misc appends to `DefaultTransformation.abhw()`, "a copy of the default transformation";
//   TextContext.Clone copies its matrices with Clone(): a new transform with this one's elements (Assign) and units.
// - __n34afc…(corners) = TransformPoints(PointD2[]): PageRenderer's `XRect2.FromPoints(transform.__n34afc…(
//   annotation.Rect.GetCorners()))` is LayerInfo2's `XRect2.FromPoints(Transform.TransformPoints(Bounds.GetCorners()))`.
// - GetExtent() = GetMatrixNorm(): Effect reads `source.GetMatrix().GetExtent()`, ImageMapWriter
//   `a.GetMatrix().GetMatrixNorm()` on the same NativeStateWriter.GetMatrix(); the class's one PointD() member.
// - abhx() = IsIdentity(): ShapeLayout prepends a run style's transform only when `!…abhx()`.
// - CopyFrom/__n5d5cf…(t) = Assign(t), Multiply/__ne636f…(m) = Append(m): three twin statements (ResourceCounter,
//   ImageInfoScanner, TextExtractor in sv.ex) start a form's child interpreter "from a copy of the current
//   transformation" and then apply the form's own Matrix (an AffineTransform); Append(that) composes with `that` applied
//   first (new e = a·that.e + c·that.f + e), the form matrix mapping form space into the current space.
// - GetStringForm(): StringForm's getter, the reader (NTransform_get_String) beside its setter's NTransform_put_String.
sealed partial class AffineTransform
{
	internal NativeHandle abht { get { return _nativeXTransform; } set { _nativeXTransform = value; } }
	internal NativeHandle NativeMatrix { get { return _nativeXTransform; } }
	internal NativeHandle Transform { get { return _nativeXTransform; } }
	internal NativeHandle Elements { get { return _nativeXTransform; } }

	internal string Label { get { return this.StringForm; } set { this.StringForm = value; } }
	internal string Text { get { return this.StringForm; } set { this.StringForm = value; } }
	internal string Value { get { return this.StringForm; } set { this.StringForm = value; } }
	internal string anhc { get { return this.StringForm; } set { this.StringForm = value; } }
	// Width (ImageGlue7 Canvas.ColorBackground and its ImageGlue6 copy: saved, set, restored around the background fill) =
	// StringForm: the older copy's same method saves, sets and restores `Doc.arth.asmm`, the transform's string (030 DrawOptions
	// sets `Doc.arth.asmm = Transform.PdfTransformString`).
	internal string Width { get { return this.StringForm; } set { this.StringForm = value; } }

	private string GetStringForm()
	{
		string result = this._nativeXTransform.GetString();
		GC.KeepAlive(this);
		return result;
	}

	internal void Scale(double scaleX, double scaleY, double x, double y) { this.Magnify(scaleX, scaleY, x, y); }
	internal void __nd044c34fe90b3dedee10fdef(double scaleX, double scaleY, double x, double y) { this.Magnify(scaleX, scaleY, x, y); }

	internal void MapRect(double left, double bottom, double right, double top, XRect2 result) { this.TransformRectTo(left, bottom, right, top, result); }
	internal void TransformRect(double left, double bottom, double right, double top, XRect2 result) { this.TransformRectTo(left, bottom, right, top, result); }

	internal void Clear() { this.Reset(); }
	internal void LeaveDir() { this.Reset(); }
	internal void __n488c059f7801e61ba992e531() { this.Reset(); }
	internal void __n44031bc30bd96828fe03267f(double angle, double x, double y) { this.Rotate(angle, x, y); }
	internal void __n871d7d24633148b536738ae1(double x, double y) { this.Translate(x, y); }

	internal AffineTransform Clone()
	{
		AffineTransform copy = new AffineTransform();
		copy.Assign(this);
		copy.Units = this.Units;
		return copy;
	}

	internal AffineTransform abhw() { return this.Clone(); }

	internal PointD2[] __n34afc839e6d1eb3efec988bb(PointD2[] points) { return this.TransformPoints(points); }

	internal PointD GetExtent() { return this.GetMatrixNorm(); }

	internal bool abhx() { return this.IsIdentity(); }

	internal void CopyFrom(AffineTransform that) { this.Assign(that); }
	internal void __n5d5cf30bc21873b9bc07c0e8(AffineTransform that) { this.Assign(that); }
	internal void Multiply(AffineTransform that) { this.Append(that); }
	internal void __ne636f89d4c009982258ef812(AffineTransform that) { this.Append(that); }
}
