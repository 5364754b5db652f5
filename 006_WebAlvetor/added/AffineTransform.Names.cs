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
	// Width: the transform's string form, saved, set and restored around a background fill.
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
