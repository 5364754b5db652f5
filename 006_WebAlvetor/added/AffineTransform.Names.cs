sealed partial class AffineTransform
{
	internal NativeHandle NativeMatrix { get { return _nativeXTransform; } set { _nativeXTransform = value; } }

	private string GetStringForm()
	{
		string result = this._nativeXTransform.GetString();
		GC.KeepAlive(this);
		return result;
	}

	internal AffineTransform Clone()
	{
		AffineTransform copy = new AffineTransform();
		copy.Assign(this);
		copy.Units = this.Units;
		return copy;
	}
}
