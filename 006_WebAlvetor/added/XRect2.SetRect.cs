internal sealed partial class XRect2
{
	public void SetRect(XRect2 rect)
	{
		double left = 0, top = 0, right = 0, bottom = 0;
		new NativeRect.NativeRectView(rect.nativeRect).GetSides(ref left, ref top, ref right, ref bottom);
		GC.KeepAlive(rect);
		new NativeRect.NativeRectView(this.nativeRect).SetSides(left, top, right, bottom);
		this.ApplyLayout();
		GC.KeepAlive(this);
	}

	public XRect2 Clone()
	{
		XRect2 copy = new XRect2();
		copy.SetRect(this);
		return copy;
	}
}
