internal sealed partial class XRect2
{
	public void SetRect(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }
	public void Init(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }
	public void Position(double x, double y, double width, double height) { this.SetBounds(x, y, width, height); }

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
